/*
 * A persistent single instance that sends an app-open request once the advertising identifier
 * arrives, and later sends behaviour requests for ads, login and purchases. Each request is a GET
 * whose URL is built from UrlFormat with the identifier, Term and a behaviour name; the response
 * is never read.
 */
using UnityEngine;
using System.Collections;

public class LotameManager : MonoBehaviour
{
	public static LotameManager instance { get; private set; }

	public static string Host = "http://bcp.crwdcntrl.net";
	static string UrlFormat { get { return Host + "/5/c=LOTAME_CLIENT_ID/e=app/mid={0}/dt={1}/seg={2}"; } }
	const string Term = "GAID";

	private string mobileDeviceID;
	const string AppOpen = "Android_EA3D_App_Open";
	void Awake()
	{
		// The first instance survives scene loads; any later copy destroys its own object.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	// Use this for initialization
	void Start ()
	{
        Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
		{ 
			// The callback does not check its tracking flag or error.
			mobileDeviceID = advertisingId;
			OnAppOpen();
		});
	}

	IEnumerator SendingRequest(string url)
	{
		WWW www = new WWW(url);
		yield return www;
	}

	static void SendRequest (string behaviour)
	{
		if (instance == null)
		{
			return;
		}

		// Until the identifier is stored, calls return without sending anything, so earlier events
		// are dropped rather than queued.
		if (string.IsNullOrEmpty(instance.mobileDeviceID))
		{
			return;
		}

		string url = string.Format(UrlFormat, instance.mobileDeviceID, Term, behaviour);
		instance.StartCoroutine(instance.SendingRequest(url));
	}


	const string IAPPurchase = "Android_EA3D_IAP_Purchase";
	const string WatchAds = "Android_EA3D_Watch_Ads";
	const string AppLogin = "Android_EA3D_App_Login";
	public static void OnAppOpen()
	{
		SendRequest(AppOpen);
	}

	public static void OnIAPPurchase()
	{
		SendRequest(IAPPurchase);
	}

	public static void OnWatchAds()
	{
		SendRequest(WatchAds);
	}

	public static void OnAppLogin()
	{
		SendRequest(AppLogin);
	}


}
