// Stand-in for the Easy Cross-Platform Notifications plug-in's manager (push notifications). There is
// no push service here: RequestDeviceToken does nothing.
using UnityEngine;

public class ECPNManager : MonoBehaviour
{
    public void RequestDeviceToken()
    {
    }
}
