/*
 * Keeps one SDK's user data in static fields and splits sdkTBTUserId into SDKTBT_UID and
 * SDKTBT_PWD. judgeLog cuts the id at '_', keeps the first two parts and logs a message for each
 * part that is empty or missing. Nothing in this class sets sdkTBTUserId. InitSdk and Pay only
 * check isTesting, and UserC, Start and Update have empty bodies.
 */
using UnityEngine;
using System;


namespace Assets.valdaren.The3rdSide.TBT.TBT_IOS
{
    public class TBT_IOS : MonoBehaviour
    {
        public static string sdkTBTUserId = string.Empty;
        
        //-----------------------------------------
        public static String SDKTBT_UID = string.Empty;                                 //用户UID
        public static String SDKTBT_PWD = string.Empty;                                  //用户PWD

        /// <summary>
        /// Each SDK method below tests it, and the guarded block is empty.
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

        public static void InitSdk()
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
            if (TBT_IOS.sdkTBTUserId != string.Empty)
            {
                // "9_key" becomes ["9", "key"]; "9" alone leaves SDKTBT_PWD untouched and logs an
                // error.
                string[] split = TBT_IOS.sdkTBTUserId.Split(new char[] { '_' });
                
                if (split[0] != null && split[0] != string.Empty)
                {
                    SDKTBT_UID = split[0];
                }
                else
                {
                    Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
                }
                // Only the second part is stored; with "9_key_z", "z" is discarded.
                if (split.Length > 1 && split[1] != null && split[1] != string.Empty)
                {
                    SDKTBT_PWD = split[1];
                }
                else
                {
                    Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
                }
            }
            else
            {
                Debug.Log("->SDKiTools:用户id为空，可能是线程未同步！！！");
            }
        }
    }
}
