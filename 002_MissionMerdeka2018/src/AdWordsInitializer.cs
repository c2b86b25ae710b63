/*
 * On Start, passes the Android conversion id and the iOS conversion id, install label and install
 * value to AdWordsConversionReporter.Init in a single call.
 */
using UnityEngine;

public class AdWordsInitializer : MonoBehaviour
{
    private const string
        AndroidTrackingID = "YOUR_ADWORDS_CONVERSION_ID",
        iOSTrackingID = "YOUR_ADWORDS_CONVERSION_ID",
        iOSInstallTrackingLabel = "YOUR_ADWORDS_INSTALL_TRACKING_LABEL",
        iOSInstallTrackingValue = "0.00";

    void Start()
    {
        AdWordsConversionReporter.Init(
            AndroidTrackingID, 
            true, 
            iOSTrackingID, 
            iOSInstallTrackingLabel, 
            iOSInstallTrackingValue);
    }
}
