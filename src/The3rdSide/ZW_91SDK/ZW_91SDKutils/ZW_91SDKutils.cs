/*
 * Stores one SDK's user data in static fields and splits sdk91UserId into SDK91_UID and SDK91_PWD.
 * judgeLog cuts the id at '_', keeps the first two parts and logs a message for a part that is
 * empty or absent. No code in this class assigns sdk91UserId. Init91IosSdk and Pay only test
 * isTesting, and Pause, Start and Update are empty.
 */
using UnityEngine;
using System;
namespace Assets.valdaren.The3rdSide.ZW_91SDK.ZW_91SDKutils
{
    public class ZW_91SDKutils : MonoBehaviour
    {
        public static string sdk91UserId = string.Empty;
        
        //-----------------------------------------
        public static String SDK91_UID = string.Empty;                                 //用户UID
        public static String SDK91_PWD = string.Empty;                                  //用户PWD

        /// <summary>
        /// Checked by the SDK methods below; every guarded block is empty.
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

        public static void Init91IosSdk()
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


        public static void Pause()
        {
        }
        public static void judgeLog()
        {
            if (ZW_91SDKutils.sdk91UserId != string.Empty)
            {
                // "3_pw" gives ["3", "pw"]; "3" gives one element, and then SDK91_PWD keeps
                // whatever it held before.
                string[] split = ZW_91SDKutils.sdk91UserId.Split(new char[] { '_' });
                
                if (split[0] != null && split[0] != string.Empty)
                {
                    SDK91_UID = split[0];
                }
                else
                {
                    Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
                }
                // The Length test guards split[1] for ids without a separator.
                if (split.Length > 1 && split[1] != null && split[1] != string.Empty)
                {
                    SDK91_PWD = split[1];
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
