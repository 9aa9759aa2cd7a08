// Stand-in for the ScoreFlash plug-in (floating damage numbers in battle). Nothing is drawn here:
// PushScreen does nothing.
using UnityEngine;

public class ScoreFlash
{
    private static ScoreFlash instance;

    public static ScoreFlash Instance
    {
        get { return instance ?? (instance = new ScoreFlash()); }
    }

    public void PushScreen(Vector2 screenPosition, object message, Color color)
    {
    }
}
