/*
 * Keeps one arrow per active LevelGoalTrigger and turns each arrow toward its goal on the
 * horizontal plane. The serialized indicator serves as the first arrow. Extra copies are
 * instantiated as children of this object when more goals are active. Arrows beyond the goal count
 * are hidden rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestinationIndicator : MonoBehaviour
{
    public Transform indicator;
    public float lookAtSpeed = 20f;

    private List<Transform> indicators = new List<Transform>();

    private void Start()
    {
        indicators.Add(indicator);
    }

    private void Update()
    {
        if (indicators.Count < LevelGoalTrigger.activeTriggers.Count)
        {
            for (int i = 0; i < LevelGoalTrigger.activeTriggers.Count - indicators.Count; i++)
            {
                Transform newIndicator = Instantiate(indicator);
                newIndicator.SetParent(transform, false);
                newIndicator.localPosition = Vector3.zero;
                newIndicator.localRotation = Quaternion.identity;
                indicators.Add(newIndicator);
            }
        }

        for (int i = 0; i < indicators.Count; i++)
        {
            if (i >= LevelGoalTrigger.activeTriggers.Count)
            {
                ToggleIndicator(indicators[i], false);
            }
            else
            {
                ToggleIndicator(indicators[i], true);
                UpdateIndicator(indicators[i], LevelGoalTrigger.activeTriggers[i].transform);
            }
        }
    }

    private void ToggleIndicator(Transform indicator, bool active)
    {
        if (indicator.gameObject.activeSelf != active)
        {
            indicator.gameObject.SetActive(active);
        }
    }

    private void UpdateIndicator(Transform indicator, Transform levelGoalTrigger)
    {
        Vector3 dir = (levelGoalTrigger.position - indicator.position);
        // Flattening the direction keeps the arrow level when the goal sits above or below it.
        dir.y = 0f;
        Quaternion targetRotation = Quaternion.LookRotation(dir);

        // Eases toward the target each frame. At 60 frames per second the step is 20 × 1/60 ≈ 0.33
        // of the remaining turn, and Lerp clamps any step above 1.
        indicator.rotation = Quaternion.Lerp(indicator.rotation, targetRotation, lookAtSpeed * GameTime.unscaledDeltaTime);
    }
}
