/*
 * Reports the alert indicator's level multiplied by 100, or failSafeValue when no indicator is
 * assigned.
 */
using UnityEngine;

public class AlertLevelFloatGetter : FloatGetter
{
    public AlertLevelIndicator alertLevelIndicator;

    public override float GetFloat()
    {
        return alertLevelIndicator != null ? alertLevelIndicator.alertLevel * 100 : failSafeValue;
    }
}
