// Stand-in for the ad networks: each call prints one line and shows nothing.
public class AdsManager {
	public static AdsManager Instance = new AdsManager ();

	void Show (string which) { System.Console.WriteLine ("ad: " + which); }
	public void ShowBannerAtTop () { Show ("banner"); }
	public void ShowInterstitial () { Show ("interstitial"); }
	public void ShowUnityAdmobHeyzap () { Show ("UnityAdmobHeyzap"); }
	public void ShowHeyzappUnityAndAdmob () { Show ("HeyzappUnityAndAdmob"); }
}
