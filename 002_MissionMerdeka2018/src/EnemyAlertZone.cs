/*
 * Keeps an alert level between 0 and 1 for a group of GenericEnemy. While any tracked enemy has a
 * current target, or raises TargetDetectedEvent, the level is held at 1. Otherwise, after a delay,
 * it decays linearly toward 0. The alertLevel setter watches for crossings of zero: rising above 0
 * closes the doors and fires onAlertOn, and falling back to 0 opens them and fires onAlertOff.
 * Every assignment pushes the level to the indicators. Enemies join through the serialized list or
 * by entering the trigger, and can optionally leave on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EnemyAlertZone : MonoBehaviour
{
    public UnityEvent onAlertOn;
    public UnityEvent onAlertOff;

    [SerializeField]
    private List<GenericEnemy> enemies = new List<GenericEnemy>();
    [SerializeField]
    private bool includeEnemyOnTriggerEnter = true;
    [SerializeField]
    private bool excludeEnemyOnTriggerExit = false;

    [SerializeField]
    private Door[] doors;

    [SerializeField]
    private List<AlertLevelIndicator> alertLevelIndicators;

    [SerializeField]
    private float alertLevelRegressionRate = 0.2f;
    [SerializeField]
    private float alertLevelRegressionDelay = 1.0f;

    private float _alertLevel;
    private bool enemyHasDetectedTarget;
    private float elapsedRegressionDelay;

    public float alertLevel
    {
        get { return _alertLevel; }
        set
        {
            float prevAlertLevel = _alertLevel;
            // Out-of-range values are clamped, so 1.3 becomes 1 and -0.1 becomes 0; the on and off
            // callbacks fire only when the value crosses 0.
            _alertLevel = Mathf.Clamp01(value);
            if (_alertLevel != prevAlertLevel)
            {
                if (prevAlertLevel <= 0.0f && _alertLevel > 0.0f) // Alert Off --> On
                {
                    OnAlertOn();
                }
                else if (prevAlertLevel > 0.0f && _alertLevel <= 0.0f) // Alert On --> Off
                {
                    OnAlertOff();
                }
            }
            // Runs even when the value is unchanged, so setting the level to 1 every frame while
            // alert keeps refreshing the indicators.
            UpdateAlertLevelIndicators();
        }
    }

    void Start ()
    {
		for (int i = 0; i < doors.Length; i++)
        {
            Door door = doors[i];
            if (door == null)
            {
                continue;
            }
            // Indicators under each door are added to the serialized ones, and the Contains check
            // stops one from being listed twice.
            var alertLevelIndicator = door.GetComponentInChildren<AlertLevelIndicator>();
            if (alertLevelIndicator != null && !alertLevelIndicators.Contains(alertLevelIndicator))
            {
                alertLevelIndicators.Add(alertLevelIndicator);
            }
        }
	}
	
	void Update ()
    {
        // Recomputed from scratch each frame, so one frame in which no enemy has a target is
        // enough to start the regression.
        enemyHasDetectedTarget = false;
        if (enemies.Count > 0)
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                // Null or destroyed entries are purged in place, and i-- keeps the index on the
                // element that shifted down. Because the loop breaks at the first enemy with a
                // target, entries after it are purged on later frames.
                if (enemies[i] == null || enemies[i].isDestroyed)
                {
                    enemies.RemoveAt(i);
                    i--;
                    continue;
                }
                if (enemies[i].currentTarget != null)
                {
                    enemyHasDetectedTarget = true;
                    break;
                }
            }
            if (enemies.Count <= 0) // 비행형 몬스터가 알 낳을 때 예외 처리...
            {
                enemyHasDetectedTarget = false;
            }
        }
        if (enemyHasDetectedTarget)
        {
            ActivateAlert();
        }
        else
        {
            UpdateAlertLevelRegression();
        }
	}

    private void UpdateAlertLevelIndicators()
    {
        for (int i = 0; i < alertLevelIndicators.Count; i++)
        {
            AlertLevelIndicator alertLevelIndicator = alertLevelIndicators[i];
            if (alertLevelIndicator == null)
            {
                continue;
            }
            alertLevelIndicator.alertLevel = alertLevel;
        }
    }

    private void UpdateAlertLevelRegression()
    {
        if (alertLevel <= 0.0f)
        {
            return;
        }
        // Example with the defaults: after the target is lost, the level waits 1 s and then drops
        // 0.2 per second, reaching 0 about 5 s later. Only ActivateAlert resets the delay timer.
        if (elapsedRegressionDelay < alertLevelRegressionDelay)
        {
            elapsedRegressionDelay += Time.deltaTime;
        }
        else
        {
            alertLevel -= alertLevelRegressionRate * Time.deltaTime;
        }
    }

    public void ActivateAlert()
    {
        // Setting 1 while the level is already 1 changes nothing, so OnAlertOn fires only on the
        // first activation from 0.
        alertLevel = 1.0f;
        elapsedRegressionDelay = 0.0f;
    }

    private void ToggleDoors(bool open)
    {
        for (int i = 0; i < doors.Length; i++)
        {
            Door door = doors[i];
            if (door == null)
            {
                continue;
            }
            door.isOpened = open;
        }
    }

    private void OnEnemyAlert(Enemy enemy)
    {
        ActivateAlert();
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        if (!includeEnemyOnTriggerEnter)
        {
            return;
        }
        var enemy = otherCollider.GetComponent<GenericEnemy>();
        if (enemy != null && !enemies.Contains(enemy))
        {
            enemies.Add(enemy);
            // Removing the handler before adding it keeps it subscribed exactly once if the enemy
            // re-enters.
            enemy.TargetDetectedEvent -= OnEnemyAlert;
            enemy.TargetDetectedEvent += OnEnemyAlert;
        }
    }

    private void OnTriggerExit(Collider otherCollider)
    {
        if (!excludeEnemyOnTriggerExit)
        {
            return;
        }
        var enemy = otherCollider.GetComponent<GenericEnemy>();
        // Remove does nothing if the enemy was never listed, so this is harmless for outsiders.
        if (enemy != null)
        {
            enemy.TargetDetectedEvent -= OnEnemyAlert;
            enemies.Remove(enemy);
        }
    }

    private void OnAlertOn()
    {
        // Doors close when the alert starts and reopen when it ends.
        ToggleDoors(false);
        // The UnityEvent can be null when it was never set up through serialization, so it is
        // checked before Invoke.
        if (onAlertOn != null)
        {
            onAlertOn.Invoke();
        }
    }

    private void OnAlertOff()
    {
        ToggleDoors(true);
        if (onAlertOff != null)
        {
            onAlertOff.Invoke();
        }
    }

    // 내 리스트에서 몬스터들 삭제시키고 트리거 지운 후에 비활성.
    public void RemoveEnemies()
    {
        // Turning inclusion off first means the zone will not collect enemies again if it is
        // re-enabled.
        includeEnemyOnTriggerEnter = false;

        foreach(var enemy in enemies)
        {
            enemy.TargetDetectedEvent -= OnEnemyAlert;
        }
        enemies.Clear();

        // Disabling the object stops Update, so the alert level and the doors stay as they were at
        // this moment.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runtime switches for the enter and exit membership rules; they affect only trigger events
    /// that arrive later.
    /// </summary>
    public void SetInclude(bool b)
    {
        includeEnemyOnTriggerEnter = b;
    }
    
    public void SetExclude(bool b)
    {
        excludeEnemyOnTriggerExit = b;
    }
}
