/*
 * Enemy entity that exposes its spawn offset, hit flag and hook settings through interface
 * properties backed by inspector fields. On Start it records its enemy id as having appeared in
 * game data. When it is killed it runs the base kill handling, increments the game's kill count
 * and broadcasts EnemyDestroyedByPlayer with itself as the argument.
 */
using UnityEngine;

public class Enemy : Entity, IHitable, ISpawnable, IHookable
{
    public EnemyId enemyId;

    [SerializeField]
    private Vector3 _spawnPositionOffset;

    [SerializeField]
    private HookType _hookType = HookType.PullTargetToOwner;
    [SerializeField]
    private bool _isHookable;
    [SerializeField]
    private Vector3 _hookOffset;

    [SerializeField]
    private bool _canHit = true;

    #region ISpawnable
    public bool canHit
    {
        get { return _canHit; }
        set { _canHit = value; }
    }

    public Vector3 spawnPositionOffset
    {
        get { return _spawnPositionOffset; }
        set { _spawnPositionOffset = value; }
    }
    #endregion

    #region IHookable
    public HookType hookType
    {
        get { return _hookType; }
        set { _hookType = value; }
    }

    public Vector3 hookOffset
    {
        get { return _hookOffset; }
        set { _hookOffset = value; }
    }

    /// <summary>
    /// The hook system reads the Entity's radius as its bounds, so there is no separate value to
    /// keep in sync.
    /// </summary>
    public float boundsRadius { get { return radius; } }

    public virtual bool isHookable
    {
        get { return _isHookable; }
        set { _isHookable = value; }
    }

    /// <summary>
    /// By default a hook moves the enemy by setting its position directly; subclasses can override
    /// this to move it another way.
    /// </summary>
    public virtual void MoveTo(Vector3 position)
    {
        SetPosition(position);
    }

    public virtual void OnHookStarted() { }
    public virtual void OnHookEnded() { }
    #endregion

    protected virtual void Start()
    {
        // Runs once per instance, so every spawned enemy reports its id again; the game data
        // receives each call.
        GameDataManager.gameData.AddDebutEnemy(enemyId);
    }

    protected override void OnKilled(Entity attacker)
    {
        // The base kill handling runs before the count and the broadcast, so listeners see the
        // enemy already in its killed state.
        base.OnKilled(attacker);
        GameManager.instance.IncreaseEnemyKillCount();
        Messenger.Broadcast<Enemy>("EnemyDestroyedByPlayer", this);
    }
}
