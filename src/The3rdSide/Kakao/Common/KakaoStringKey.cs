namespace Assets.valdaren.The3rdSide.Kakao.Common
{
    /// <summary>
    /// PlayerPrefs keys of the Kakao tokens (KakaoUtil.onTokens writes them, MainMediator reads them).
    /// </summary>
    public class KakaoStringKey
    {
        public const string access_token = "access_token";
        public const string refresh_token = "refresh_token";
    }
}
