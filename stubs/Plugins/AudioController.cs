// Stand-in for the ClockStone Audio Toolkit's AudioController: sound effects and music by audio id.
// No audio items exist here, so nothing plays: Play/PlayMusic return null (no AudioObject started)
// and StopMusic returns false (no music was playing). The callers ignore the results.
public class AudioController
{
    public static AudioObject Play(string audioID)
    {
        return null;
    }

    public static AudioObject PlayMusic(string audioID)
    {
        return null;
    }

    public static bool StopMusic()
    {
        return false;
    }

    public static bool StopMusic(float fadeOut)
    {
        return false;
    }
}

/// <summary>The toolkit's handle of a playing sound, the result type of Play and PlayMusic.</summary>
public class AudioObject
{
}
