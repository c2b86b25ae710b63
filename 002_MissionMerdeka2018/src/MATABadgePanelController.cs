/*
 * Shows the MATA badge count as collected/total on a label. Setting MATABadgeCount rewrites the
 * text and reads the total from SimulationLevelManager each time. Start waits one fixed-update
 * step and then resets the count to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MATABadgePanelController : Singleton<MATABadgePanelController> {

    public Text textMATABadgeCount;

    private int _MATABadgeCount;

    public int MATABadgeCount
    {
        get
        {
            return _MATABadgeCount;
        }

        set
        {
            _MATABadgeCount = value;
            textMATABadgeCount.text = string.Format("{0}/{1}", _MATABadgeCount, Singleton<SimulationLevelManager>.instance.totalMATABadgeCount);
        }
    }

    private IEnumerator Start()
    {
        yield return new WaitForFixedUpdate();
        MATABadgeCount = 0;
    }

}
