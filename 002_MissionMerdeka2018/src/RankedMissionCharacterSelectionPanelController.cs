using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the icons of the characters playable in the selected ranked mission; unused icon slots
/// are hidden.
/// </summary>
public class RankedMissionCharacterSelectionPanelController : MonoBehaviour
{
    public Image[] characterIcons;

    public RankedMissionInfo rankedMissionInfo { get; private set; }

    public void Initialize(RankedMissionInfo rankedMissionInfo)
    {
        this.rankedMissionInfo = rankedMissionInfo;

        int count = rankedMissionInfo != null ? rankedMissionInfo.playableCharacter.Count : 0;

        for (int i = 0; i < characterIcons.Length; i++)
        {
            bool used = i < count;
            characterIcons[i].gameObject.SetActive(used);

            if (used)
            {
                characterIcons[i].sprite = PlayerInfoManager.LoadPlayerIcon(rankedMissionInfo.playableCharacter[i]);
            }
        }
    }
}
