/*
 * Provides a single rewarded-ad panel instance on demand, reusing one found in the scene or
 * instantiating its prefab from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedAdPanelController : UIViewController
{
    private const string RewardedAdPanelPrefabInResources = "UI/RewardedAdPanel";

    protected static RewardedAdPanelController _instance;
    public static RewardedAdPanelController instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType returns only active objects, so a panel that is inactive in the
                // scene leads to a new copy from the prefab.
                _instance = GameObject.FindObjectOfType(typeof(RewardedAdPanelController)) as RewardedAdPanelController;

                if (_instance == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RewardedAdPanelPrefabInResources);
                    GameObject go = GameObject.Instantiate(prefab);
                    _instance = go.GetComponent<RewardedAdPanelController>();
                }
            }
            return _instance;
        }
    }
}
