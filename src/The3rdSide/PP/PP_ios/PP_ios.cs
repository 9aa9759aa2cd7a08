/*
 * Stores the login data of one SDK in static fields and derives a UID and a PWD from SdkPPUserId.
 * judgeLog splits that id on '_' and saves the first part as SDKPP_UID and the second as
 * SDKPP_PWD, logging a message when a part is empty or absent. SdkPPUserId is not assigned
 * anywhere in this class. InitPPIosSdk and Pay only test isTesting, and UserC, Start and Update
 * are empty.
 */
using UnityEngine;
using System;

namespace Assets.valdaren.The3rdSide.PP.PP_ios
{
    public class PP_ios : MonoBehaviour
    {
        public static string SdkPPUserId = string.Empty;
        
        //-----------------------------------------
        public static String SDKPP_UID = string.Empty;                                 //用户UID
        public static String SDKPP_PWD = string.Empty;                                  //用户PWD

        /// <summary>
        /// The SDK calls below test this flag; each test guards an empty block.
        /// </summary>
        public static bool isTesting = true;
        
        public static int logTimes = 0;

			// Use this for initialization
			void Start () {
            }

        // Update is called once per frame
			void Update ()
        {
        }

        public static void InitPPIosSdk()
        {
            if (isTesting)
            {
            }
        }

        public static void Pay(int payNum, string sNum)
        {

            if (isTesting)
            {
            }
        }


        public static void UserC()
        {
        }
        public static void judgeLog()
        {
            if (PP_ios.SdkPPUserId != string.Empty)
            {
                // For "42_secret" the array is ["42", "secret"]; for "42" it has one element, and
                // the second part is then reported as an error.
                string[] split = PP_ios.SdkPPUserId.Split(new char[] { '_' });
                
                // This is empty only when the id begins with '_'.
                if (split[0] != null && split[0] != string.Empty)
                {
                    SDKPP_UID = split[0];
                }
                else
                {
                    Debug.Log("SDKPP_UID:ERROR!!!!@@@@@@");
                }
                // Length is checked first so that an id without '_' does not index past the array.
                if (split.Length > 1 && split[1] != null && split[1] != string.Empty)
                {
                    SDKPP_PWD = split[1];
                }
                else
                {
                    Debug.Log("SDKPP_PWD:ERROR!!!!@@@@@@");
                }
            }
            else
            {
                Debug.Log("->SDKiTools:用户id为空，可能是线程未同步！！！");
            }
        }
    }
}
