// Stand-in for the China Mobile billing plug-in's CmBillingAndroid (its exit screen, music setting and
// "more games" page on the device). There is no device here: the screens are not shown and music
// counts as enabled.
public class CmBillingAndroid
{
    private static CmBillingAndroid instance;

    public static CmBillingAndroid Instance
    {
        get { return instance ?? (instance = new CmBillingAndroid()); }
    }

    public void ExitWithUI()
    {
    }

    public bool IsMusicEnabled()
    {
        return true;
    }

    public void ShowMoreGames()
    {
    }
}
