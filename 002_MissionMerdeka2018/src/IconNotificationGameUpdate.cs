/*
 * At Start, shows the update badge when downloadable bundle info exists; it is not re-checked
 * later.
 */
using UnityEngine;

public class IconNotificationGameUpdate : MonoBehaviour
{
    public GameObject icon;

    private void Start()
    {
        icon.SetActive(GameBundleManager.HasDownloadableBundleInfo());
    }
}
