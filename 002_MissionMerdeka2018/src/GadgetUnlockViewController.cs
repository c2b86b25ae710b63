/*
 * Fills the unlock popup with a gadget's name and icon, remembers its id, then shows the view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GadgetUnlockViewController : UIViewController
{
    public Text textGadgetName;
    public Image imageGadgetIcon;

    public GadgetId gadgetId
    {
        get;
        private set;
    }

    public void Show(GadgetId gadgetId)
    {
        this.gadgetId = gadgetId;

        GadgetInfo gadgetInfo = GadgetInfoManager.GetGadgetInfo(gadgetId);

        textGadgetName.text = gadgetInfo.name;
        imageGadgetIcon.sprite = GadgetInfoManager.LoadGadgetIcon(gadgetId);

        Show();
    }
}
