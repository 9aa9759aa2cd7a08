/*
 * Bridges the game to Android SDK code through Unity's JNI wrappers: every call looks up the
 * UnityPlayer class, takes its static currentActivity and invokes a Java method by name on that
 * Activity. The Activity must therefore define login, logout, buy, onBackPressed and
 * UCSDKSubmitExtendData with matching argument types. Sign-in results arrive as one string in
 * SdkUserId, which parseJSON or judgeLog then splits into SDK_UID and SDK_PWD. These static fields
 * are shared state, so one of the two parsers must run after SdkUserId is set.
 */
using UnityEngine;

namespace Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks
{
	public class AndroidSdks :MonoBehaviour
	{
				public static int logTimes = 0;
				public static string SdkUserId = string.Empty;
				public static string SDK_UID = string.Empty;  //sessionid:用户名_登陆时间
				public static string SDK_PWD = string.Empty;  // 加密码

				/// <summary>
				/// 调用登录
				/// </summary>
				public static void Login(string roleName,string level,string serverID)
				{
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~1111111111111!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~aaaaaa!@@!!!$$$$$$$$$$");
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The Java overload is chosen by the arguments passed, so this call needs
			// login(String, String, String) on the Activity, while the parameterless Login needs
			// login().
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			//参数
			jo.Call("login", roleName,level,serverID);
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~222222222!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~bbbb!@@!!!$$$$$$$$$$");
				
				}
				public static void Login()
				{
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~1111111111111!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~aaaaaa!@@!!!$$$$$$$$$$");
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			//参数
			jo.Call("login");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~222222222!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~bbbb!@@!!!$$$$$$$$$$");
				
				}
				/// <summary>
				/// 调用登出
				/// </summary>
				public static void  Logout()
				{
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Logout~~1111111111111!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~aaaaaa!@@!!!$$$$$$$$$$");
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			//参数
			jo.Call("logout");	
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~222222222!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Logout~~bbbb!@@!!!$$$$$$$$$$");
				
				}
				/// <summary>
				/// 退出游戏
				/// </summary>
				public static void Quit()
				{
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Logout~~1111111111111!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~aaaaaa!@@!!!$$$$$$$$$$");
			// Quitting is done by simulating the Back button on the Activity, so the Activity's
			// onBackPressed handling decides whether the game actually exits.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			//参数
			jo.Call("onBackPressed");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~222222222!@@!!!$$$$$$$$$$");
			UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Logout~~bbbb!@@!!!$$$$$$$$$$");
				
				}
				/// <summary>
				/// UC游戏服务器地址接入
				/// </summary>
				/// <param name="userID">用户ID</param>
				/// <param name="nickName">昵称</param>
				/// <param name="level">角色等级</param>
				/// <param name="serverID">服务器ID</param>
				/// <param name="serverName">服务器名称</param>
				public static void UCSDKSubmitExtendData(string userID, string nickName, string level, int serverID, string serverName)
				{
			// serverID goes across as a Java int, unlike the string server IDs in the payment
			// methods, so the Java method must take an int as its fourth parameter.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			//参数
			jo.Call("UCSDKSubmitExtendData", userID, nickName,level,serverID,serverName);
				}
				/// <summary>
				/// 调用支付
				/// </summary>
				/// <param name="payNum">支付金额</param>
				/// <param name="sNum">商品序号</param>
				/// <param name="serverName">服务器名</param>
				/// <param name="serverID">服务器ID</param>
				public static void PayForPKPK(int payNum, string sNum,string serverName,string serverID)
				{
			// PayForLEWANDOU sends the same four types (int, String, String, String), so both
			// calls reach the same Java buy method; the third argument is a server name here but a
			// role name there.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			//参数
			jo.Call("buy", payNum, sNum,serverName,serverID);
				}
				/// <summary>
				/// 调用支付
				/// </summary>
				/// <param name="payNum">支付价格num</param>
				/// <param name="sNum">商品序号</param>
				public static void PayForLEWANDOU(int payNum, string sNum,string roleName,string serverID)
				{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The explicit object array is what Call's params parameter receives anyway, so this
			// call has the same shape as passing the four values directly.
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

			
			//参数
			jo.Call("buy", new object[]{payNum,sNum,roleName,serverID});
				}
				/// <summary>
				/// 小米秘币充值
				/// </summary>
				public static void PayForXiaoMi(int mibi,
		                                        string cpOrderId,
		                                        string userBalance,//用户余额
		                                        string userVIP,//玩家vip等级
		                                        string userLevel,//玩家角色等级
		                                        string userPartyName,//玩家所属帮派、
		                                        string userRoleName,//玩家角色名称
		                                        string userRoleID,//角色ID
		                                        string serverName)
				{

				}
				/// <summary>
				/// 调用支付
				/// </summary>
				/// <param name="payNum">支付价格num</param>
				/// <param name="sNum">商品序号</param>
				public static void Pay(int payNum, string sNum)
				{
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Pay~~1111111111111!@@!!!$$$$$$$$$$");
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~aaaaaa!@@!!!$$$$$$$$$$");
					// Two arguments select buy(int, String); the extInfo overload below needs
					// buy(int, String, String).
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

					
					//参数
					jo.Call("buy", payNum, sNum);
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~222222222!@@!!!$$$$$$$$$$");
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Pay~~bbbb!@@!!!$$$$$$$$$$");
				}
				public static void Pay(int payNum, string sNum,string extInfo)
				{
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Pay~~1111111111111!@@!!!$$$$$$$$$$");
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~aaaaaa!@@!!!$$$$$$$$$$");
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

					
					//参数
					jo.Call("buy", payNum, sNum,extInfo);
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Login~~222222222!@@!!!$$$$$$$$$$");
					UnityEngine.Debug.Log("$$$$$$$$$$$in ANDROID Pay~~bbbb!@@!!!$$$$$$$$$$");
				}
				
				
				public static void parseJSON(){
				
				SDK_UID = SdkUserId;
				SDK_PWD  = string.Empty;

				// The split is by position rather than by a separator: the first 200 characters
				// become SDK_UID and the rest become SDK_PWD. A 250-character id gives SDK_UID 200
				// characters and SDK_PWD 50; at exactly 200, SDK_PWD is empty; below 200 the whole
				// id stays in SDK_UID.
				int totalLen= 200;
				
				UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>"+SDK_UID.Length);
				if(SDK_UID.Length >= totalLen){
					string uid = SDK_UID.Substring(0,totalLen);
					SDK_PWD = SDK_UID.Substring(totalLen);
					SDK_UID = uid;
				}
				UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>sdk_uid = "+SDK_UID);
			
						
						
				}
				public static void judgeLog(){
				// Both outputs are cleared first, so a failed parse leaves them empty instead of
				// holding an earlier login.
				SDK_UID=string.Empty;
				SDK_PWD = string.Empty;
				if(SdkUserId!=string.Empty){
						string[] users= SdkUserId.Split('_');
						if(users[0]!=null && users[0]!=string.Empty){
								SDK_UID= users[0];

						}else{
								UnityEngine.Debug.Log("ANDROID_UID:ERROR!!!!@@@@@@");
						}
						// users[1] must be non-empty, so "abc__y" fails here and logs an error
						// even though a later part exists.
						if(users.Length > 1 && users[1]!=null && users[1]!=string.Empty){
							

							// Everything after the first underscore is kept. "abc_x_y" splits into
							// abc, x and y; the loop appends "x_" and then "y", and SDK_PWD
							// becomes "x_y", which restores the underscores inside the password
							// part.
							if(users.Length > 2){
								for(int j = 1;j < users.Length;j++)
								{
									if(j == users.Length - 1){
										SDK_PWD += users[j];
									}else{
										SDK_PWD = SDK_PWD +users[j]+"_";
									}
								
								}
							}else{
								SDK_PWD= users[1];
							}
							
						}else{
								UnityEngine.Debug.Log("ANDROID_PWD:ERROR!!!!@@@@@@");
						}
				}else{
						UnityEngine.Debug.Log("->SDKAND:用户id为空，可能是线程未同步！！！");

				}
				UnityEngine.Debug.Log(">>>>>>>>uid = "+SDK_UID);
				}
		}
}
