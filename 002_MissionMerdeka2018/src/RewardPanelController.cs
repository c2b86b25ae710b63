/*
 * Holds a reward panel, reached through a lazily found or created single instance, that shows a
 * reward's display name and can shake its panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardPanelController : UIViewController
{
    private const string RewardPanelPrefabInResources = "UI/RewardPanel";

    protected static RewardPanelController _instance;
    public static RewardPanelController instance
    {
        get
        {
            // An instance already in the scene is reused; otherwise the prefab is loaded from
            // Resources and instantiated.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType(typeof(RewardPanelController)) as RewardPanelController;

                if (_instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RewardPanelPrefabInResources);
                    GameObject go = GameObject.Instantiate(prefab);
                    _instance = go.GetComponent<RewardPanelController>();
                }
            }
            return _instance;
        }
    }

    public Reward reward { get; private set; }

    public Text textReward;

    public Transform panel;
    public float panelShakeDuration = 0.5f;
    public float panelShakeStrength = 20;
    public int panelShakeVibrato = 20;

    public void Show(Reward reward)
    {
        this.reward = reward;

        textReward.text = RewardManager.GetRewardName(reward);

        Show();
    }

    private void ShakePanel()
    {
        // The remaining arguments set randomness to 90, turn snapping off, and set fadeOut to true
        // so the shake dies down.
        panel.DOShakePosition(panelShakeDuration, panelShakeStrength, panelShakeVibrato, 90, false, true);
    }
}
