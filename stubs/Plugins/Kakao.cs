// Stand-in for the Kakao Unity SDK (KakaoNativeExtension, KakaoFriends). The Kakao service is not
// rebuilt: Init does nothing, Login and SendMessage report an error through their error callback,
// ShowAlertMessage writes the alert to the log, and the friend lists are empty.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KakaoNativeExtension
{
    private static KakaoNativeExtension instance;

    public static KakaoNativeExtension Instance
    {
        get { return instance ?? (instance = new KakaoNativeExtension()); }
    }

    public void Init(string accessToken, string refreshToken, Action onComplete, Action<string, string> onTokens)
    {
    }

    public void Login(Action onComplete, Action<string> onError)
    {
        if (onError != null) onError("Kakao is not available");
    }

    public void ShowAlertMessage(string message)
    {
        Debug.Log("Kakao alert: " + message);
    }

    public void SendMessage(string message, string receiverId, string url, Action onComplete, Action<string> onError)
    {
        if (onError != null) onError("Kakao is not available");
    }
}

public class KakaoFriends
{
    private static KakaoFriends instance;

    public static KakaoFriends Instance
    {
        get { return instance ?? (instance = new KakaoFriends()); }
    }

    public List<Friend> friends = new List<Friend>();
    public List<Friend> appFriends = new List<Friend>();

    public class Friend
    {
        public string nickname;
        public string userid;
    }
}
