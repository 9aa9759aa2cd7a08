using UnityEngine;

namespace Assets.valdaren.The3rdSide.KUAIYONG.KUAIYONGutils
{
    /// <summary>
    /// The KuaiYong iOS channel. The user id arrives from the device as "loginKyIos_&lt;id&gt;"
    /// (SpartacusMain.OnIOSMessageNew); sign-in, the user centre and the payment run in the SDK
    /// on the device, so off the device these calls do nothing.
    /// </summary>
    public class KUAIYONGutils : MonoBehaviour
    {
        public static string KUAIYONG_UserId = string.Empty;

        public static void Init_KUAIYONG()
        {
        }

        public static void Pay(int payNum, string sNum)
        {
        }

        public static void UserC()
        {
        }
    }
}
