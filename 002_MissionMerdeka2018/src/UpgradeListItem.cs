/*
 * Shows an upgrade's name, icon and progress meter, counted from its base level: base 1, limit 5
 * and level 3 fill 2 of 4.
 */
using UnityEngine;

public class UpgradeListItem : StoreListItem<UpgradeItem>
{
    public ValueMeter levelMeter;

    public override void UpdateContent()
    {
        base.UpdateContent();

        levelMeter.maxValue = data.levelLimit - data.baseLevel;
        levelMeter.value = data.currentLevel - data.baseLevel;
        textName.text = data.currentName;
        icon.sprite = UpgradeItemInfoManager.LoadIcon(data);
    }
}
