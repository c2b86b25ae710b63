/*
 * Holds running totals of player actions as public fields, stored with GameData; AddCurrency adds
 * each granted amount to collectedCurrencyTotal.
 */
using System;

[Serializable]
public class GameStatistics
{
	public int collectedCurrencyTotal;
	public int upgradeCount;
	public int playerRevivalCount;
	public int destroyedEnemyCount;

	/// <summary>
	/// Per-ability counters follow; the float fields accumulate usage time rather than counts.
	/// </summary>
	public int usageCount_YoyoBlast;
	public int usageCount_AeroBoots;
	public float usageTime_IRIS;
	public int destroyedEnemyCount_YoyoBounce;
	public int blockCount_YoyoShield;
	public int stunnedEnemyCount_PawStrike;
	public int usageCount_PawSprint;
	public float usageTime_Camofur;
	public int destroyedEnemyCount_BakarPunch;
	public int destroyedWallCount_ArmorCharge;
	public int blockCount_PlasmaShield;
	public int destroyedEnemyCount_Slingshot;
	public int usageCount_AeroBootsII;
	public int usageCount_FireBomb;
	public int usageCount_LightningBall;
	public int destroyedEnemyCount_CombatSuit;
	public int usageCount_DashSuit;
	public int stunnedEnemyCount_LollipopStick;
	public int usageCount_CamouflageSuit;
}
