/*
 * Hittable entity whose hit flag can be changed at runtime and which can reset its stats when
 * disabled.
 */
using UnityEngine;

public class Props : Entity, IHitable
{
	#region Variables (Public)	
    public bool shouldResetStatsOnDisable = true;
	#endregion
	
	#region Variables (Serialize In Editor)
    [SerializeField]
    private bool _canHit = true;
    public bool canHit
    {
        get
        {
            return _canHit;
        }
        set
        {
            _canHit = value;
        }
    }
	#endregion

	#region MonoBehaviour Functions
    protected override void OnDisable()
    {
        base.OnDisable();

        // A destroyed prop always resets, even with shouldResetStatsOnDisable false.
        if(isDestroyed || shouldResetStatsOnDisable)
            ResetStats();
    }
	#endregion
}
