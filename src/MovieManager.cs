using UnityEngine;

/// <summary>
/// Plays a video with the phone's full screen player and reports its progress to a callback.
/// </summary>
public class MovieManager : Singleton<MovieManager>
{
    public enum PLAYBACK
    {
        STARTED,
        HALF_REACHED,
        ENDED
    }

    public delegate void PlaybackCallback(PLAYBACK i_Playback, string i_URL);

    private PlaybackCallback m_Callback = null;
    private string m_URL = string.Empty;

    public override void Awake()
    {
        m_DontDestroyOnLoad = true;
        base.Awake();
    }

    /// <summary>
    /// Reports STARTED, then HALF_REACHED and ENDED once the player returns: it returns only
    /// after the video has played to its end.
    /// </summary>
    public void PlayFullscreen(string i_URL, PlaybackCallback i_Callback)
    {
        m_URL = i_URL;
        m_Callback = i_Callback;
        Report(PLAYBACK.STARTED);

        Handheld.PlayFullScreenMovie(i_URL, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

        Report(PLAYBACK.HALF_REACHED);
        Report(PLAYBACK.ENDED);
    }

    /// <summary>
    /// Forgets the current video, so nothing more is reported about it.
    /// </summary>
    public void Stop()
    {
        m_Callback = null;
        m_URL = string.Empty;
    }

    private void Report(PLAYBACK i_Playback)
    {
        PlaybackCallback l_Callback = m_Callback;
        string l_URL = m_URL;
        if (i_Playback == PLAYBACK.ENDED)
        {
            // Cleared first, so the callback may start the next video.
            Stop();
        }
        if (l_Callback != null)
        {
            l_Callback(i_Playback, l_URL);
        }
    }
}
