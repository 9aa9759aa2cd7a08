using UnityEngine;

namespace Assets.valdaren.The3rdSide.Kakao.Common
{
    /// <summary>
    /// Kakao sign-in state and the callbacks handed to the Kakao SDK. The tokens the SDK issues are
    /// kept in PlayerPrefs, so the next start passes them back to Init. ZyId and ZyHash are the game
    /// account name and password of the signed-in Kakao user, and localIsOk says that they are
    /// known; the title screen starts the game only then. Only the SDK on the device signs a user
    /// in, so nothing here sets them.
    /// </summary>
    public class KakaoUtil
    {
        public static string ZyId = string.Empty;
        public static string ZyHash = string.Empty;
        public static bool localIsOk = false;
        public static bool isFisrtLogin = false;

        /// <summary>
        /// Init has finished. Without a stored token the user has never signed in, so the title
        /// screen asks the SDK to log in.
        /// </summary>
        public static void onInitComplete()
        {
            isFisrtLogin = string.IsNullOrEmpty(PlayerPrefs.GetString(KakaoStringKey.access_token));
        }

        public static void onTokens(string accessToken, string refreshToken)
        {
            PlayerPrefs.SetString(KakaoStringKey.access_token, accessToken);
            PlayerPrefs.SetString(KakaoStringKey.refresh_token, refreshToken);
        }

        public static void onLoginComplete()
        {
            isFisrtLogin = false;
        }

        public static void onLoginError(string message)
        {
            Debug.Log("Kakao login error: " + message);
        }

        public static void onSendMessageComplete()
        {
            Debug.Log("Kakao message sent");
        }

        public static void onSendMessageError(string message)
        {
            Debug.Log("Kakao message error: " + message);
        }
    }
}
