/*
 * Holds one SDK's login state in static fields and turns a combined user id into a UID and a PWD.
 * judgeLog reads itoolsUserId, which nothing in this class assigns, splits it on '_' and keeps the
 * first part as ITOOLS_UID and the second as ITOOLS_PWD. A missing part is logged instead of
 * stored. InitSDK, Pay1 and acountManage only check isTesting and do no work. The empty Start and
 * Update mean the class acts only through its static members.
 */
using UnityEngine;
using System;
namespace Assets.valdaren.The3rdSide.ITools.SdkiTools
{
    public class SdkiTools : MonoBehaviour
    {
        //-------------
        public static bool isIToolsLoging = false;

        public static string itoolsUserId = string.Empty;
        public static bool isFisrtLogin = false;
        public static String ITOOLS_UID = string.Empty;                                 //用户UID
        public static String ITOOLS_PWD = string.Empty;                                  //用户PWD

        /// <summary>
        /// Tested by each SDK entry point below, always around an empty block.
        /// </summary>
        public static bool isTesting = true;
        
        

			// Use this for initialization
			void Start () {
            }

        // Update is called once per frame
			void Update ()
        {
        }

        public static void InitSDK()
        {
            if (isTesting)
            {
            }
        }

        public static void Pay1(int payNum, string sNum)
        {

            if (isTesting)
            {
            }
        }
        //***********************************

        public static void acountManage()
        {
            if (isTesting)
            {
            }
        }
        public static void judgeLog()
        {
            if (itoolsUserId != string.Empty)
            {
                // "777_pw" splits into ["777", "pw"]; an id with no '_' yields one element, so
                // split[1] is read only after the Length test.
                string[] split = itoolsUserId.Split(new char[] { '_' });
                
                if (split[0] != null && split[0] != string.Empty)
                {
                    ITOOLS_UID = split[0];
                }
                else
                {
                    Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
                }
                // An id such as "777_pw_x" keeps only "pw"; anything after a second separator is
                // dropped.
                if (split.Length > 1 && split[1] != null && split[1] != string.Empty)
                {
                    ITOOLS_PWD = split[1];
                }
                else
                {
                    Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
                }
                // This success line is printed whether or not both parts were found.
                Debug.Log("->SDKiTools:login successs±±±");
            }
            else
            {
                Debug.Log("->SDKiTools:itoolsUserId为空，可能是线程未同步！！！");
            }
        }
    }
}
