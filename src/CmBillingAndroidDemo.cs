using UnityEngine;

/// <summary>
/// Wrapper of the China Mobile billing plug-in on the Android activity. initCmBillingAndroid
/// starts the plug-in, which answers the sign-in through SpartacusMain.OnLoginResult; Billing asks
/// it to charge one pay code, and it answers through SpartacusMain.OnBillingResult. Only the
/// plug-in on the device charges anything.
/// </summary>
public class CmBillingAndroidDemo
{
	/// <summary>
	/// extraArgs is the random key that MainMediator also appends to the user name it sends.
	/// </summary>
	public void initCmBillingAndroid(string extraArgs)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("initCmBilling", extraArgs);
	}

	/// <summary>
	/// payCode is the plug-in's code of the item; cpParams are the parameters the game server gave
	/// for this order.
	/// </summary>
	public void Billing(string payCode, string cpParams)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("doBilling", payCode, cpParams);
	}
}
