/*
 * Shows the collected packets as "collected/total", redrawing whenever RayaLevelManager sets the
 * count. At Start it waits one fixed-update step before drawing 0, so the total shown includes the
 * packets counted by then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RayaGreenPacketPanelController : Singleton<RayaGreenPacketPanelController>
{
    public Text textGreenPacketCount;

    private IEnumerator Start()
    {
        yield return new WaitForFixedUpdate();

        greenPacketCount = 0;
    }

    #region properties

    private int _greenPacketCount;
    public int greenPacketCount
    {
        get
        {
            return _greenPacketCount;
        }
        set
        {
            _greenPacketCount = value;
            // The total is read fresh on each set, so a packet counted later shows up on the next
            // redraw.
            textGreenPacketCount.text = string.Format("{0}/{1}", _greenPacketCount, Singleton<RayaLevelManager>.instance.totalGreenPacketCount);
        }
    }

    #endregion
}
