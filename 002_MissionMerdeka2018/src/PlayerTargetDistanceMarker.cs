/*
 * Shows the distance from the player to a target as text and can report a color for that distance.
 * Each frame Update measures the world distance, scales it by distanceUnitMultiplier and assigns
 * displayDistance. Its setter formats the text and, if the event is set, maps the value between
 * distanceRangeMin and distanceRangeMax through MathHelper.Map01 and samples the gradient for the
 * color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class PlayerTargetDistanceMarker : MonoBehaviour
{
	[System.Serializable]
	public class MarkerDisplayEvent : UnityEvent<Color>
	{

	}
	public MarkerDisplayEvent onDistanceRangeColorUpdated;

	public Transform target;
    public Transform player;
    public PlayerSpawner playerSpawner;
    public Text distanceText;
    /// <summary>
    /// With the default 0.5, a target 20 world units away shows as 10.
    /// </summary>
    public float distanceUnitMultiplier = 0.5f;
    public string distanceStringFormat = "{0}";

    public float distanceRangeMin = 0;
    public float distanceRangeMax = 10;
    public Gradient distanceRangeColorMap;
    
    #region internal
    private float _displayDistance;
    public float displayDistance
    {
        get
        {
            return _displayDistance;
        }
        set
        {
            _displayDistance = value;

            distanceText.text = string.Format(distanceStringFormat, _displayDistance);

			if (onDistanceRangeColorUpdated != null)
			{
				float displayDistance01 = MathHelper.Map01(_displayDistance, distanceRangeMin, distanceRangeMax);
				Color color = distanceRangeColorMap.Evaluate(displayDistance01);
				onDistanceRangeColorUpdated.Invoke(color);
			}

        }
    }
    #endregion

    #region MonoBehaviour methods
    private void Start()
    {
        // Falls back to the spawner's player only once, at Start; a player spawned later is not
        // picked up here.
        if (player == null && playerSpawner != null && playerSpawner.playerEntity != null)
        {
            player = playerSpawner.playerEntity.transform;
        }
    }

    private void Update()
    {
        // Without both ends nothing is updated, so the text keeps its last value.
        if (target == null || player == null)
        {
            return;
        }

        displayDistance = Vector3.Distance(target.position, player.position) * distanceUnitMultiplier;
    }
    #endregion
}
