/*
 * Holds static login state for an SDK and offers two ways to fill SDK_UID and SDK_PWD from
 * SdkUserId: parseJSON cuts the id by position, and judgeLog splits it on underscores.
 */
using UnityEngine;

namespace Assets.valdaren.The3rdSide.CommonSDK.IosSdks
{
	public class IosSdks :MonoBehaviour
	{
				public static int logTimes = 0;
				public static string SdkUserId = string.Empty;
				public static string SDK_UID = string.Empty;  //gameid:账户名_atime
				public static string SDK_PWD = string.Empty;  //token
				public static bool isTesting = true;
				void Start () {
				}
				
				void Update () {
				}
		  
				public static void SDKInit()
				{
						if (isTesting){
							
						}

				        
				}
				
				public static void Login()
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
				public static void ExFuntion(){
					
				}
				public static void updateNewVertion(string url)
				{
				}
				
				public static void Pause()
				{  
				}
				public static void parseJSON(){
				
				SDK_UID = SdkUserId;
				SDK_PWD  = string.Empty;

				// The first 10 characters become SDK_UID and the rest SDK_PWD. "0123456789tok"
				// gives "0123456789" and "tok", while a shorter id stays whole in SDK_UID and
				// SDK_PWD is left empty.
				int totalLen= 10;
				
				if(SDK_UID.Length >= totalLen){
					string uid = SDK_UID.Substring(0,totalLen);
					SDK_PWD = SDK_UID.Substring(totalLen);
					SDK_UID = uid;
				}
						
						
				}
				public static void judgeLog(){
				// The outputs are not reset here, and only the second underscore part is kept, so
				// "abc_x_y" yields SDK_PWD "x".
				if(SdkUserId!=string.Empty){
						string[] users= SdkUserId.Split('_');
						if(users[0]!=null && users[0]!= string.Empty){
								SDK_UID= users[0];
						}else{
								UnityEngine.Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
						}
						if(users.Length > 1 && users[1]!=null && users[1]!=string.Empty){
								SDK_PWD= users[1];
						}else{
								UnityEngine.Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
						}
				}else{
						UnityEngine.Debug.Log("->SDKiTools:用户id为空，可能是线程未同步！！！");

				}
				}
		}
}
