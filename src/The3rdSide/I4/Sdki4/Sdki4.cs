/*
 * Keeps one SDK's login state in static fields and splits a combined user id into separate UID and
 * PWD values. judgeLog reads i4UserId, which nothing in this class assigns, cuts it at each '_'
 * and stores the first part in I4_UID and the second in I4_PWD. If a part is missing, it logs that
 * instead. The init, pay and account methods only test isTesting and do nothing else. Start and
 * Update are empty, so all work goes through the static members.
 */
using UnityEngine;
using System;
namespace Assets.valdaren.The3rdSide.I4.Sdki4
{
    public class Sdki4 : MonoBehaviour
    {
        //-------------
        public static bool isI4Loging = false;

        public static string i4UserId = string.Empty;
        public static bool isFisrtLogin = false;
        public static String I4_UID = string.Empty;                                 //用户UID
        public static String I4_PWD = string.Empty;                                  //用户PWD

        /// <summary>
        /// Every SDK method below tests this flag, and each test guards an empty block.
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

        public static void InitI4iosSDK()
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
            if (i4UserId != string.Empty)
            {
                // "12345_abc" gives ["12345", "abc"], while "12345" gives a single element, which
                // is why the check further down tests Length before touching split[1].
                string[] split = i4UserId.Split(new char[] { '_' });
                
                // The first element is empty when the id starts with '_', as in "_abc".
                if (split[0] != null && split[0] != string.Empty)
                {
                    I4_UID = split[0];
                }
                else
                {
                    Debug.Log("ITOOLS_UID:ERROR!!!!@@@@@@");
                }
                // With several separators, as in "1_a_b", only "a" is kept and the rest is
                // ignored.
                if (split.Length > 1 && split[1] != null && split[1] != string.Empty)
                {
                    I4_PWD = split[1];
                }
                else
                {
                    Debug.Log("ITOOLS_PWD:ERROR!!!!@@@@@@");
                }
                // This is logged even when one of the two checks above failed.
                Debug.Log("->SDKiTools:login successs±±±");
            }
            else
            {
                Debug.Log("->SDKiTools:itoolsUserId为空，可能是线程未同步！！！");
            }
        }
    }
}
