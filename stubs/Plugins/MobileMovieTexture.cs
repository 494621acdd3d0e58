// Stands in for the MobileMovieTexture Unity plug-in (the movie player component of MatchPanel).
// It shows no video: a played movie ends on the next frame and fires onFinished.
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
    public string Path;
    public bool isPlaying;
    public event OnFinishedMoviePlaying onFinished;

    private int m_nPlayFrame;

    public void Play()
    {
        isPlaying = true;
        m_nPlayFrame = Time.frameCount;
    }

    /// <summary>
    /// A stopped movie does not fire onFinished.
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
    }

    void Update()
    {
        if (isPlaying && Time.frameCount > m_nPlayFrame)
        {
            isPlaying = false;
            if (onFinished != null)
            {
                onFinished(this);
            }
        }
    }
}
