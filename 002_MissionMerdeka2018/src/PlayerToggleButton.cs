/*
 * Player selection toggle button tied to a character id; on Start it loads that character's icon.
 * Setting isSelected only stores the flag and changes nothing visible.
 */
using UnityEngine.UI;

public class PlayerToggleButton : Button
{
    public CharacterId playerId;
    public Image icon;

    private bool _isSelected;
    public bool isSelected
    {
        get { return _isSelected; }
        set
        {
            _isSelected = value;
        }
    }

    protected override void Start()
    {
        base.Start();
        icon.sprite = PlayerInfoManager.LoadPlayerIcon(playerId);
    }
}
