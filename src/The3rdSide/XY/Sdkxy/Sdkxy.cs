/*
 * Holds one SDK's login state as static fields and derives XY_UID and XY_PWD from xyUserId.
 * judgeLog splits the id on '_', stores the first two parts and logs a message for any part that
 * is empty or missing. xyUserId is not set within this class. The init, pay and account methods
 * only check isTesting and run nothing. Start and Update are empty, so callers use only the static
 * members.
 */
using UnityEngine;
using System;
namespace Assets.valdaren.The3rdSide.XY.Sdkxy
{
    public class Sdkxy : MonoBehaviour
    {
        //-------------
        public static bool isXYLoging = false;

        public static string xyUserId = string.Empty;
        public static bool isFisrtLogin = false;
        public static String XY_UID = string.Empty;                                 //用户UID
        public static String XY_PWD = string.Empty;                                  //用户PWD

        /// <summary>
        /// All three SDK entry points test this flag, and both branches are empty.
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

        public static void InitXYiosSDK()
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
        //***********************************

        public static void acountManage()
        {
            if (isTesting)
            {
            }
        }
        public static void judgeLog()
        {
            if (xyUserId != string.Empty)
            {
                // "55_tok" yields ["55", "tok"]; with no '_', only one element exists and XY_PWD
                // keeps its previous value.
                string[] split = xyUserId.Split(new char[] { '_' });
                
                if (split[0] != null && split[0] != string.Empty)
                {
                    XY_UID = split[0];
                }
                else
                {
                    Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
                }
                // Length must be tested before split[1] is read, or a one-part id would throw.
                if (split.Length > 1 && split[1] != null && split[1] != string.Empty)
                {
                    XY_PWD = split[1];
                }
                else
                {
                    Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
                }
                // It is reached even when a part above was missing.
                Debug.Log("->SDKiTools:login successs±±±");
            }
            else
            {
                Debug.Log("->SDKiTools:itoolsUserId为空，可能是线程未同步！！！");
            }
        }
    }
}
