using UnityEngine;

namespace Assets.valdaren.The3rdSide.IYY.Sdkiyy
{
    /// <summary>
    /// The IYY iOS channel. The user id arrives from the device as "IYYiosLog_&lt;id&gt;"
    /// (SpartacusMain.OnIOSMessageNew); the account screen and the payment run in the SDK on
    /// the device, so off the device these calls do nothing.
    /// </summary>
    public class Sdkiyy : MonoBehaviour
    {
        public static string iyyUserId = string.Empty;

        public static void Pay(int payNum, string sNum)
        {
        }

        public static void acountManage()
        {
        }
    }
}
