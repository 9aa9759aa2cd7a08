/*
 * Unity entry component that prepares the device, screen and locale table, starts the PureMVC
 * facade, and turns prefixed string messages into facade notifications. Start sets the static
 * instance and adjusts screen and camera values. It loads a locale file chosen by build flags and
 * starts the facade with this component. It also sets the UI camera event type, starts analytics
 * and applies the shadow layer mask. The message handlers match a prefix and store the remaining
 * text as a user id in a static field of the matching SDK class. They then send
 * NOTIFICATION_LOG_IN or NOTIFICATION_ITOOLS_LOGOUT through the global facade instance. OnDestroy
 * shuts the facade down.
 */
using UnityEngine;
using Assets;
using Assets.valdaren.framework.impl;
using static Assets.valdaren.framework.util.Common;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using Assets.valdaren.Spartacus;
using System.Text;
using Assets.valdaren.The3rdSide.CommonSDK.IosSdks;
using Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks;
using Assets.valdaren.The3rdSide.ITools.SdkiTools;
using Assets.valdaren.The3rdSide.ZW_91SDK.ZW_91SDKutils;
using Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils;
using Assets.valdaren.The3rdSide.PP.PP_ios;
using Assets.valdaren.The3rdSide.I4.Sdki4;
using Assets.valdaren.The3rdSide.HM.Sdkhm;
using Assets.valdaren.The3rdSide.IYY.Sdkiyy;
using Assets.valdaren.The3rdSide.XY.Sdkxy;

public class SpartacusMain : MonoBehaviour
{
 private SpartacusFacade spartacusFacade;	
 public GameObject scene2D;
 public GameObject anchor2D;
 public Camera camera2D;
 public StretchBase stretchBase;
 public Texture2D snapshotTex;
 /// <summary>
 /// Layer index 8; Start turns it into the mask 1&lt;&lt;8 = 256, so the blob shadow projector
 /// ignores objects on that layer.
 /// </summary>
 public static int playerLayer = 8;
 public Vector3 fillSizeV3;
 public Dictionary<string,string> LocaleDict;
 public static SpartacusMain instance;
 public GameObject blobShadowProjector;
 public GameObject FONT;
 /// <summary>
 /// These are resource names under Locale/; Start uses index 1 for KaKao builds, index 2 for
 /// English builds and index 0 otherwise.
 /// </summary>
 string[] Locale={"Chinese","Korea","English"};
 Rect rect=new Rect(0,0,Screen.width,Screen.height);
 public ECPNManager ecpnManager;
 
    /// <summary>
    /// 启动消息方法
    /// </summary>
 void Start()
 {
  // instance is set before the facade is started below, so anything run during that start can
  // already reach this component statically.
  instance=this;
  // systemMemorySize is reported in megabytes, so a device with less than 512 MB is flagged as
  // low-memory.
  if(SystemInfo.systemMemorySize<512)
  {
  	Configration.isLowMemoryMachine=true;
  }
  
  Screen.sleepTimeout=SleepTimeout.NeverSleep;//屏幕永久开启
  Configration.InitSdkName();
  if(Application.platform== RuntimePlatform.IPhonePlayer)
  {
	ecpnManager.RequestDeviceToken();
  }
  // Screen setup runs before the locale table and the facade start. It reads
  // CameraController.Instance, which must already exist for the field-of-view change.
  doScreenInit();
  if(Configration.isKaKaoBuilding)
  {
	doLocaleInit(Locale[1]);
  }
  else if(Configration.isEngVerBuilding)
  {
	doLocaleInit(Locale[2]);
  }
 else{
	doLocaleInit(Locale[0]);
  }
  QualitySettings.SetQualityLevel(2);
  Configration.getFileUrl(string.Empty);
  spartacusFacade = SpartacusFacade.getInstance();
  // LocaleDict, stretchBase and fillSizeV3 are already filled when the facade is started with this
  // component.
  spartacusFacade.Start(this);

  UIPanel pane2D =scene2D.GetComponent<UIPanel>();
  NGUIFix26To35.SetUICameraEventType(camera2D.GetComponent<UICamera>());
  UmengStart();

  UIFont uif = FONT.GetComponent<UIFont>();
  if(Configration.isSDKIOSBuilding){
	IosSdks.SDKInit(); //初始化IOS SDK
  }else if(Configration.isAppStoreBuilding){

  }
  // The log reads through dynamicFont.material.mainTexture, so FONT must carry a UIFont that has a
  // dynamic font set.
  Debug.Log(">>>>>>>>>>>>>"+uif.name+" dynamicFont="+uif.dynamicFont.material.mainTexture.width+","+uif.dynamicFont.material.mainTexture.height);
  // Shifting 1 by playerLayer (8) gives the mask 256, so the projector skips only layer 8.
  blobShadowProjector.GetComponent<Projector>().ignoreLayers = 1<<playerLayer;
 }
 
  
 void OnDestroy()
 {
   // spartacusFacade is only assigned in Start, so shutdown depends on Start having run.
   spartacusFacade.Shutdown();
 }

 void OnApplicationPause(bool pause)
 {
    // Only pausing ends the keyed online-time analytics event; the resume branch does nothing.
    if(pause)
    {
      Umeng.Analytics.EventEndWithPrimarykey("OnLineCensus", "OnLineTime");
    }else{
    }
 }
 public Shader UITextureShader{get;set;}
 void doLocaleInit(string locale)
 {
  // Each line of the text asset is "key#value", and the table is rebuilt from scratch on each
  // call. For example, " title #Hello" gives the key "title" and the value "Hello"; only the key
  // is trimmed.
  LocaleDict=new Dictionary<string, string>();
  TextAsset assetText=(TextAsset)Resources.Load("Locale/"+locale,typeof(TextAsset));
  string[] textArr=assetText.text.Split('\n');
  for(int i=0;i<textArr.Length;i++)
  {
	string [] keyValue=textArr[i].Split('#');
	// A line with no '#' or with more than one splits into a length other than 2 and is skipped.
	if(keyValue.Length==2)
	{
		try{
			// A duplicate key makes Add throw. The catch logs the key and keeps the first value.
			LocaleDict.Add(keyValue[0].Trim(),keyValue[1]);
		}catch(System.Exception)
		{
			Debug.Log(keyValue[0]);	
		}
		
	}
  }
 }

 void doScreenInit()
 {
   // The reference shape is height/width = 0.6, which is a 1000x600 screen.
   float standardScreenRatio=0.6f;
   float currenScreenRatio= ((float)Screen.height/Screen.width);
   // A 1920x1080 screen gives 0.5625 < 0.6, so it is wider than the reference and stretching
   // follows the height. A ratio of exactly 0.6 takes neither branch, and stretchBase and
   // fillSizeV3 keep their previous values.
   if(currenScreenRatio<standardScreenRatio)
   {
    stretchBase= StretchBase.OnHeight;
    // x is half of the horizontal space left once STANDARD_WIDTH is scaled by
    // Screen.height/STANDARD_HEIGHT, which is the margin on each side.
    fillSizeV3=new Vector3((Screen.width-Configration.STANDARD_WIDTH*(Screen.height*1.0f/Configration.STANDARD_HEIGHT))/2,Configration.STANDARD_HEIGHT,1);
   }else if(currenScreenRatio>standardScreenRatio)
   {
     stretchBase=StretchBase.OnWidth;
     // y is half of the vertical space left once STANDARD_HEIGHT is scaled by
     // Screen.width/STANDARD_WIDTH, which is the margin above and below.
     fillSizeV3=new Vector3(Configration.STANDARD_WIDTH,(Screen.height-Configration.STANDARD_HEIGHT*(Screen.width*1.0f/Configration.STANDARD_WIDTH))/2,1);
   }
   
   float ratioOffset=currenScreenRatio-standardScreenRatio;
   if(ratioOffset>0)
   {
     // Only screens taller than the reference widen the view. For example, 1024x768 gives 0.75 -
     // 0.6 = 0.15, which adds 0.15*40 = 6 degrees to the field of view.
     CameraController.Instance.Cam.fieldOfView=CameraController.Instance.Cam.fieldOfView+ratioOffset*40;
   }
  }

public void SetProxy(string proxy) 
{
	Debug.LogWarning("SetProxy:["+proxy+"]");
	// The proxy registered as "PROXY_GAMESTATUS" must hold a GameStatusVO in Data. Any other type
	// makes the as-cast yield null, and the assignment below then throws.
	GameStatusVO gsVO=spartacusFacade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
	gsVO.Proxy=proxy;
}

	//安卓平台
    public void OnAndroidMessage(string msg)
	{
		if (msg == null || string.Empty.Equals(msg))
		{
			return;
		}
		// The message format is a two-character code, one separator character, and then the value.
		// A non-empty message shorter than two characters makes Substring throw.
		string code = msg.Substring(0, 2);
		string value = msg.Substring(3);
		switch (code)
		{
			case "00":
				break;
		}
	}
	
	public void OnAndroidMessageNew(string msgMutable)
	{
		Debug.Log("@@@@######Unity receive Android string11111 :" + msgMutable);
		// The prefixes are checked so that none swallows another: "AndLogJosn_" and "AndLogout_"
		// do not begin with "AndLog_", because the character after "AndLog" differs.
		if (msgMutable.StartsWith("And"))
		{
				if(msgMutable.StartsWith("AndLog_"))
				{ 
					// logTimes counts logins even when the id is empty, which is what lets a later
					// AndLogout_ take effect.
					AndroidSdks.logTimes++;
					// Index 7 is the length of "AndLog_", so everything after the prefix becomes
					// the user id.
					AndroidSdks.SdkUserId = msgMutable.Substring(7);
					Debug.Log("@@@@######Unity receive Android string222222 :" + AndroidSdks.SdkUserId);
					// The judgeLog step is skipped for the sdk names pp, ky and uca.
					if(!"pp".Equals(Configration.sdkName)&&!"ky".Equals(Configration.sdkName)&&!"uca".Equals(Configration.sdkName))
					{
						Debug.Log("@@@@######Unity receive Android string3333333333333:");
						AndroidSdks.judgeLog();
					}
	                if (AndroidSdks.SdkUserId != string.Empty)
					{
						Debug.Log("@@@@######Unity receive Android string44444444444444:");
						PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
					}
				}else if(msgMutable.StartsWith("AndLogJosn_"))
				{
					// Index 11 is the length of "AndLogJosn_". The notification here is sent even
					// when the text is empty.
					AndroidSdks.SdkUserId = msgMutable.Substring(11);
					AndroidSdks.parseJSON();
					PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
				}else if(msgMutable.StartsWith("AndLogout_"))
				{
					Debug.Log("@@@@######Unity receive Android string :" + msgMutable);
					// For the 360a sdk, a logout quits the whole application instead of notifying.
					if("360a".Equals(Configration.sdkName))
					{
						 Application.Quit();
						return;
					}
					// A logout only notifies after at least one login and resets the count. A
					// second logout in a row is therefore ignored.
					if(AndroidSdks.logTimes>0)
					{
						AndroidSdks.logTimes=0;
						PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
					}
				}
			
		}
	}
	
    public void OnIOSMessageNew(string msgMutable)
    {
        // Each Substring offset below equals the length of its prefix, for example 8 for
        // "QUDAOID_" and 11 for "login91ios_". Prefixes such as "loginKyIos_" and "login91ios_" do
        // not begin with "login_", so the order of checks does not hide them.
        if (msgMutable.StartsWith("QUDAOID_"))
        {
           	Configration.QUDAOID=msgMutable.Substring(8);
		}else if (msgMutable.StartsWith("login_"))
        {
           	SdkiTools.itoolsUserId=msgMutable.Substring(6);
			// judgeLog runs even when the id is empty; the login notification only follows for a
			// non-empty id.
			SdkiTools.judgeLog();
			if(SdkiTools.itoolsUserId!=string.Empty)
			{
			  PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
			}
			Debug.Log("@@@接受到ios的消息："+msgMutable);
	    }else if (msgMutable.StartsWith("logout_"))
        {
           PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
        }else if (msgMutable.StartsWith("login91ios_"))
        {
			Debug.Log("@@@@######Unity receive string :" + msgMutable);
			ZW_91SDKutils.sdk91UserId = msgMutable.Substring(11);
			// Here judgeLog runs before logTimes is incremented, the reverse of the IoSLog_
			// branch.
			ZW_91SDKutils.judgeLog();
			ZW_91SDKutils.logTimes++;
			if(ZW_91SDKutils.sdk91UserId!=string.Empty)
			{
			  PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
			}
        }else if (msgMutable.StartsWith("91iosout_"))
        {
          Debug.Log("@@@@######Unity receive string :" + msgMutable);
		  // logTimes is not reset here, so every later 91iosout_ message also sends the logout
		  // notification.
		  if(ZW_91SDKutils.logTimes>0)
		  {
           	PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
	      }
        }else if(msgMutable.StartsWith("loginKyIos_"))
        {
          Debug.Log("@@@@######Unity receive string :" + msgMutable);
          KUAIYONGutils.KUAIYONG_UserId = msgMutable.Substring(11);
		  if(KUAIYONGutils.KUAIYONG_UserId!=string.Empty)
		  {
            PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
          }
        }else if(msgMutable.StartsWith("loginoutKyIos_"))
        {
           Debug.Log("@@@@######Unity receive string :" + msgMutable);
           PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
        }else if(msgMutable.StartsWith("PPios"))
        {
        	// Messages that start with "PPios" but match neither sub-prefix are dropped silently,
        	// and the same holds for the other grouped prefixes below.
        	if(msgMutable.StartsWith("PPiosLog_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
                PP_ios.SdkPPUserId = msgMutable.Substring(9);
          		if(PP_ios.SdkPPUserId!=string.Empty)
				{
					PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
				}
        	}else if(msgMutable.StartsWith("PPiosLogout_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
				PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
        	}
        }else if(msgMutable.StartsWith("I4ios"))
        {
        	if(msgMutable.StartsWith("I4iosLog_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
				Sdki4.i4UserId = msgMutable.Substring(9);
          		if(Sdki4.i4UserId!=string.Empty)
          		{
					PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
				}
        	}else if(msgMutable.StartsWith("I4iosLogout_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
                PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
        	}
        }else if(msgMutable.StartsWith("HMios"))
        {
        	if(msgMutable.StartsWith("HMiosLog_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
                Sdkhm.hmUserId = msgMutable.Substring(9);
	  			if(Sdkhm.hmUserId!=string.Empty)
	  			{
					PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
				}
            }else if(msgMutable.StartsWith("HMiosLogout_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
				PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
        	}
         }else if(msgMutable.StartsWith("IYYios"))
         {
         	if(msgMutable.StartsWith("IYYiosLog_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
              // The offset 10 is the length of "IYYiosLog_".
              Sdkiyy.iyyUserId = msgMutable.Substring(10);
          		if(Sdkiyy.iyyUserId!=string.Empty)
          		{
					PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
				}
        	}else if(msgMutable.StartsWith("IYYiosLogout_"))
        	{
        	 	Debug.Log("@@@@######Unity receive string :" + msgMutable);
				 PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
        	}
        }else if(msgMutable.StartsWith("XYios"))
        {
          if(msgMutable.StartsWith("XYiosLog_"))
          {
            Debug.Log("@@@@######Unity receive string :" + msgMutable);
             Sdkxy.xyUserId = msgMutable.Substring(9);
	  		     if(Sdkxy.xyUserId!=string.Empty)
	  			 {
					  PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
    			 }
          }else if(msgMutable.StartsWith("XYiosLogout_"))
          {
            Debug.Log("@@@@######Unity receive string :" + msgMutable);
            PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
          }
        }else if(msgMutable.StartsWith("TBTios"))
        {
          if(msgMutable.StartsWith("TBTiosLog_"))
          {
            Debug.Log("@@@@######Unity receive string :" + msgMutable);
            Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.sdkTBTUserId = msgMutable.Substring(10);
            Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.judgeLog();
			Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.logTimes++;
            if(Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.sdkTBTUserId!=string.Empty)
	  		{
				PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
			}
          }else if(msgMutable.StartsWith("TBTiosLogout_"))
          {
            Debug.Log("@@@@######Unity receive string :" + msgMutable);
            // As with the 91 branch, logTimes is checked here but never reset.
            if(Assets.valdaren.The3rdSide.TBT.TBT_IOS.TBT_IOS.logTimes>0)
            {
           			PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
            }
          }
        }else if(msgMutable.StartsWith("DLios"))
        {
          if(msgMutable.StartsWith("DLiosLog_"))
          {
            Debug.Log("@@@@######Unity receive string :" + msgMutable);
            Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.sdkDLUserId = msgMutable.Substring(9);
            Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.judgeLog();
			Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.logTimes++;
            if(Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.sdkDLUserId!=string.Empty)
	  		{
				PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
			}
          }else if(msgMutable.StartsWith("DLiosLogout_"))
          {
            Debug.Log("@@@@######Unity receive string :" + msgMutable);
            if(Assets.valdaren.The3rdSide.DL.DL_ios.DL_ios.logTimes>0)
            {
           			PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
            }
          }
        }else if(msgMutable.StartsWith("IoS"))
        {
        	if (msgMutable.StartsWith("IoSLog_"))
			{
					// The count is raised before the id is parsed, and it grows even when the id
					// turns out empty.
					IosSdks.logTimes++;
					Debug.Log("@@@@######Unity receive string :" + msgMutable);
					IosSdks.SdkUserId = msgMutable.Substring(7);
					// The judgeLog step is skipped for the sdk names pp and ky; the Android branch
					// also skips uca.
					if(!"pp".Equals(Configration.sdkName)&&!"ky".Equals(Configration.sdkName))
					{
					   IosSdks.judgeLog();
					}
	                if (IosSdks.SdkUserId != string.Empty)
					{
						PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
					}
			}else if(msgMutable.StartsWith("IoSLogJosn_"))
			{
					IosSdks.SdkUserId = msgMutable.Substring(11);
					IosSdks.parseJSON();
					PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_LOG_IN");
			}else if(msgMutable.StartsWith("IoSLogout_"))
			{
					Debug.Log("@@@@######Unity receive string :" + msgMutable);
					// A logout only takes effect after a login, and it resets the count to zero.
					if(IosSdks.logTimes>0)
					{
						IosSdks.logTimes=0;
						PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_ITOOLS_LOGOUT");
					}
			}
        }else if(msgMutable.StartsWith("App_")){
        	 Debug.Log("!!!!!APP!!!!!!!:" + msgMutable);
         	 // The value after "App_" is stored under the "AppLong" key. The store notification is
         	 // sent only if that value is non-empty, while APP_HIDE_LOADING is always sent.
         	 PlayerPrefs.SetString("AppLong",msgMutable.Substring(4)); 
         	 if(!string.IsNullOrEmpty(PlayerPrefs.GetString("AppLong")))
              {
               PureMVC.Patterns.Facade.Instance.SendNotification("NOTIFICATION_APP_STORE");
              }
              PureMVC.Patterns.Facade.Instance.SendNotification("APP_HIDE_LOADING");
        }else{
        	 Debug.Log("!!!!!Unknow Message!!!!!!!:" + msgMutable);
        }
    }
    /// <summary>
    /// 渠道登录成功结果
    /// </summary>
    /// <param name="result">登录验证返回结果,0表示失败</param>
    public void OnLoginResult(string result) 
	{  	
		Debug.Log("LoginResult="+result);		
       	// The expected form is "name|status". For "abc|1", "abc" is sent with CMCC_SET_LOGIN_NAME,
       	// while a status of "0" quits the application. Input without '|' throws at results[1], and
       	// a non-numeric status throws in int.Parse.
       	string[] results = result.Split('|');
		if(results[1] != "0") 
		{ 
			string loginName=results[0];
			int cmccPayStatus=int.Parse(results[1]);	//设置计费点标识
           	PureMVC.Patterns.Facade.Instance.SendNotification("CMCC_SET_LOGIN_NAME",loginName);
		}
		else
		{
		  Application.Quit();
		}
	}
	
  /// <summary>
  /// 复杂计费返回的计费成功与否
  /// </summary>
  /// <param name="result">计费返回结果</param>
  public void OnBillingResult(string result)
  {
    	Debug.Log("BillingResult="+result);
  }
  private void UmengStart()
  {
  	// Analytics only starts on Android, using the channel id held in Configration.QUDAOID when
  	// Start runs.
  	if(Application.platform==RuntimePlatform.Android)
  	{
	 	Umeng.Analytics.StartWithAppKeyAndChannelId(Configration.umengAppkeyAndroid,Configration.QUDAOID);
  	}
  }
}
