/*
 * Holds static sign-in state for an SDK; judgeLog reads sdkDLUserId, which must already be set,
 * and splits it on underscores into SDKDL_UID and SDKDL_PWD.
 */
using UnityEngine;

namespace Assets.valdaren.The3rdSide.DL.DL_ios
{
	public class DL_ios :MonoBehaviour
	{
					public static int logTimes = 0;
					public static string sdkDLUserId = string.Empty;
					public static string SDKDL_UID = string.Empty;  //gameid:账户名_atime
					public static string SDKDL_PWD = string.Empty;  //token
					public static bool isTesting = true;
					void Start () {
					}
					
					void Update () {
					}
					
					public static void InitDLIosSdk()
					{
							if (isTesting){
								
							}
					}       
					
	               public static void Pay(int payNum, string sNum)
				   {
							if (isTesting){
								
							}
						
					}
					public static void UserC(){
						
					}

					public static void judgeLog(){
	                // An empty id only logs a message. "u1_t1" sets SDKDL_UID to "u1" and
	                // SDKDL_PWD to "t1", parts after the second underscore are dropped, and
	                // earlier values stay when a part is missing.
	                if(sdkDLUserId!=string.Empty){
							string[] users= sdkDLUserId.Split('_');
							if(users[0]!=null && users[0]!= string.Empty){
									SDKDL_UID= users[0];
							}else{
									UnityEngine.Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
							}
							if(users.Length > 1 && users[1]!=null && users[1]!=string.Empty){
									SDKDL_PWD= users[1];
							}else{
									UnityEngine.Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
							}
					}else{
							UnityEngine.Debug.Log("->SDKiTools:用户id为空，可能是线程未同步！！！");

					}
					}
			}
}
