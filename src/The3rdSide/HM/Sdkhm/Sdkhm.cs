/*
 * Holds static sign-in state for an SDK; judgeLog splits hmUserId on underscores into HM_UID and
 * HM_PWD and must run after hmUserId has been filled.
 */
using UnityEngine;

namespace Assets.valdaren.The3rdSide.HM.Sdkhm
{
	public class Sdkhm :MonoBehaviour
	{
				public static bool isFisrtLogin = false;
				public static bool isHMLoging = false;
				public static int logTimes = 0;
				public static string hmUserId = string.Empty;
				public static string HM_UID = string.Empty;  //gameid:账户名_atime
				public static string HM_PWD = string.Empty;  //token
				public static bool isTesting = true;
				void Start () {
				}
				
				void Update () {
				}
				
				
				public static void InitHMiosSDK()
				{
						if (isTesting){
							
						}

				        
				}       
				
                public static void Pay(int payNum, string sNum)
				{
						if (isTesting){
							
						}

					
				}
				public static void acountManage(){
						if (isTesting){
							
						}
				}

		
				public static void judgeLog(){
                	
				// For "u1_t1", HM_UID becomes "u1" and HM_PWD becomes "t1". Only the second part
				// is used, and the previous values are kept when a part is missing.
				if(hmUserId!=string.Empty){
						string[] users= hmUserId.Split('_');
						if(users[0]!=null && users[0]!= string.Empty){
								HM_UID= users[0];
						}else{
								UnityEngine.Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
						}
						if(users.Length > 1 && users[1]!=null && users[1]!=string.Empty){
								HM_PWD= users[1];
						}else{
								UnityEngine.Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
						}
						// This is logged whenever hmUserId is non-empty, even if either part
						// failed above.
						UnityEngine.Debug.Log("->SDKiTools:login successs±±±");
				}else{
						UnityEngine.Debug.Log("->SDKiTools:itoolsUserId为空，可能是线程未同步！！！");

				}
				}
		}
}
