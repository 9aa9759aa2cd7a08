// Stand-in for the NativeDialogs plug-in (a device message box). There is no device here, so
// ShowMessageBox shows nothing and its callback is never called.
using System;

public class NativeDialogs
{
    private static NativeDialogs instance;

    public static NativeDialogs Instance
    {
        get { return instance ?? (instance = new NativeDialogs()); }
    }

    public void ShowMessageBox(string title, string message, string[] buttons, bool cancelable, Action<string> onButton)
    {
    }
}
