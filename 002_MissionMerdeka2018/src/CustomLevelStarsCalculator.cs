/*
 * Base for pluggable star rules that LevelModeGameManager uses in place of its own rule when one
 * is assigned.
 */
using UnityEngine;

public abstract class CustomLevelStarsCalculator : MonoBehaviour
{
    public abstract int CalculateStars();
}
