/*
 * Shows one arena's name and preview image; Initialize keeps the ArenaInfo and fills both UI
 * elements from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaSelectionPanelController : MonoBehaviour
{
    public Text textArenaName;

    public Image imageArenaPreview;

    public ArenaInfo arenaInfo { get; private set; }

    public void Initialize(ArenaInfo arenaInfo)
    {
        this.arenaInfo = arenaInfo;

        textArenaName.text = arenaInfo.name;
        imageArenaPreview.sprite = ArenaInfoManager.LoadArenaPreviewImage(arenaInfo.arenaId);
    }
}
