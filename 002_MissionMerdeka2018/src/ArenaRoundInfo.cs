using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Level data scripting objects to be serialized as files, seperated from ArenaObject logic.
/// </summary>
[Serializable]
public class ArenaRoundInfo
{
    /* Constants */
    /* Types */
    /* Fields */
    public ArenaPlatformInfo platformInfo;

    public EnemyWaveSet[] enemyWaveSets;  // Waves, which contains arrays of multiple enemies to be spawned as an unit

    // Information for quests
    public string tag;

    /* Properties */
    /* Methods */
    public ArenaRoundInfo()
    {
    }
}

/// <summary>
/// Level data class to store information of enemy and delay when spawned
/// </summary>
[Serializable]
public class EnemySpawnInfo
{
    public EnemyId enemyId;
    public float delay = 0.0f;
    public EnemySpawnMethod method;
    public bool hasFixedPosition;
    public Vector3 fixedPosition;
    public bool hasFixedRotation;
    public Vector3 fixedAngles;

    private Vector3 _spawnPosition;
    private Vector3 _spawnAngles;
    [XmlIgnoreAttribute]
    public Vector3 spawnPosition
    {
        set
        {
            _spawnPosition = value;
        }
        get
        {
            // When a fixed position is set, it always wins and the value assigned through the
            // setter is ignored.
            if (hasFixedPosition)
            {
                return fixedPosition;
            }
            else
            {
                return _spawnPosition;
            }
        }
    }

    [XmlIgnoreAttribute]
    public Vector3 spawnAngles
    {
        set
        {
            _spawnAngles = value;
        }
        get
        {
            if (hasFixedRotation)
            {
                return fixedAngles;
            }
            else
            {
                return _spawnAngles;
            }
        }
    }
}

/// <summary>
/// Wave of enemies. This is a publicly serializable type containing an array of EnemySpawnInfo.
/// </summary>
[Serializable]
public class EnemyWaveInfo
{
    public float delay = 0.0f;
    public EnemySpawnInfo[] spawnInfoList;

    /// <summary>
    /// Fills in a random spawn point for each enemy without a fixed position, and points it toward
    /// the platform centre unless its rotation is fixed.
    /// </summary>
    public virtual void SetSpawnInfoPositionRotation(ArenaPlatform platform)
    {
        ArenaEnemyManager enemyManager = ArenaEnemyManager.instance;
        for (int i = 0; i < spawnInfoList.Length; i++)
        {
            var spawnInfo = spawnInfoList[i];
            Vector3 spawnPositon = new Vector3();
            Vector3 spawnAngles = new Vector3();
            if (!spawnInfo.hasFixedPosition)
            {
                float distance = UnityEngine.Random.Range(platform.enemySpawnRadiusMin, platform.enemySpanwRadiusMax);
                // Distance and angle are drawn separately, so points cluster toward the inner
                // radius instead of spreading evenly over the ring.
                float angle = UnityEngine.Random.Range(0.0f, Mathf.PI * 2.0f); // 0 degrees to 360 degrees

                spawnPositon.x = Mathf.Cos(angle) * distance;
                spawnPositon.z = Mathf.Sin(angle) * distance;
                spawnPositon.y = platform.surfacePositionY;

                if (enemyManager != null)
                {
                    spawnPositon += enemyManager.GetEnemySpawnPositionOffset(spawnInfo.enemyId);
                }
                spawnInfo.spawnPosition = spawnPositon;
            }

            if (!spawnInfo.hasFixedRotation)
            {
                // Uses spawnPosition, which returns the fixed position when set, so fixed-position
                // enemies still face the centre; y is zeroed to keep them upright.
                Vector3 lookDirecion = platform.transform.position - spawnInfo.spawnPosition;
                lookDirecion.y = 0.0f;
                // A spawn exactly at the platform centre gives a zero direction, which
                // LookRotation reports and treats as identity.
                spawnAngles = Quaternion.LookRotation(lookDirecion).eulerAngles;
                spawnInfo.spawnAngles = spawnAngles;
            }
        }
    }
}

/// <summary>
/// Format for wave presets.
/// </summary>
[Serializable]
public class EnemyWaveSet
{
    public EnemyWaveAppearanceType appearanceType;
    public EnemyWaveInfo[] waveInfoList;
}
