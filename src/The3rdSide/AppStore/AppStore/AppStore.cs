/*
 * Holds sign-in state in static fields shared across the app; judgeLog must run after SdkUserId
 * has been filled, and it splits that id on underscores into SDK_UID and SDK_PWD.
 */
using UnityEngine;

namespace Assets.valdaren.The3rdSide.AppStore.AppStore
{
	public class AppStore :MonoBehaviour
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
				
				public static void DuoMen()
				{
						if (isTesting){
							
						}
				}
				
				public static void DuoMenT()
				{
						if (isTesting){
							
						}
				}
				
				public static void OnFeedback()
				{
						if (isTesting){
							
						}
				}
				
				public static void OnVideo()
				{
						if (isTesting){
							
						}
				}       
				
				public static void InitDuo(string userId)
				{
						if (isTesting){
							
						}
				}
				
				public static void SDKInit()
				{
						if (isTesting){
							
						}
				}       
				
                public static void Pay(int payNum, string sNum)
			    {
                		if (isTesting){
							
						}
				}

				public static void judgeLog(){
                	
				// For example, "abc_xyz" gives SDK_UID "abc" and SDK_PWD "xyz", while "abc_x_y"
				// keeps only "x" as SDK_PWD. The fields are not cleared first, so an empty or
				// malformed id leaves the previous values in place.
				if(SdkUserId!=string.Empty){
						string[] users= SdkUserId.Split('_');
						if(users[0]!=null && users[0]!= string.Empty){
								SDK_UID= users[0];
						}else{
								UnityEngine.Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
						}
						// The length check covers an id with no underscore, which Split returns as
						// a single element.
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
