/*
 * Plays a movie file through the platform's full-screen player and raises OnMovieEnded once the
 * play call returns. Awake starts playback on its own when m_FileName is set, using the
 * non-skippable, fill-screen options and no audio source.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class StreamMovieAsset : MonoBehaviour
{
	public float m_Duration;
	public string m_FileName;

    Renderer m_Renderer;
    RawImage m_RawImage;
    AudioSource m_Audiosource;
    bool m_IsPlaying = false;

    public event EventManager.VoidDelegate OnMovieEnded;


	void Awake()
	{
		m_Renderer = GetComponent<Renderer>();
        m_RawImage = GetComponent<RawImage>();

		if(!string.IsNullOrEmpty(m_FileName))
		{
			PlayMovie(m_FileName, false, false, null);
		}
	}

	public void PlayMovie(string fileName, bool skippable, bool letterbox, AudioSource audiosource)
	{
        m_Audiosource = audiosource;

        // Clears the HUD flag that reads escape input, so the HUD does not handle escape presses
        // during playback.
        HUD.m_This.m_GetEscapeInput = false;

        Debug.Log("Play the movie: " + fileName);
        // Letterboxing keeps the movie's aspect ratio and adds bars; otherwise the movie is
        // stretched to fill the screen.
        FullScreenMovieScalingMode scaleMode = (letterbox)  ? FullScreenMovieScalingMode.AspectFit : FullScreenMovieScalingMode.Fill;
        if (skippable)
        {
            //          FullScreenMovieControlMode.CancelOnInput allows you to skip playback by touching the screen.
            Handheld.PlayFullScreenMovie(fileName, Color.black, FullScreenMovieControlMode.CancelOnInput, scaleMode);
        }
        else
        {
            //          FullScreenMovieControlMode.Hidden prevents the native movie player controller from appearing. The user cannot skip playback.
            Handheld.PlayFullScreenMovie(fileName, Color.black, FullScreenMovieControlMode.Hidden, scaleMode);
        }

        // Raised straight after the play call returns; with no subscribers nothing happens.
        if (OnMovieEnded != null)
        {
            OnMovieEnded();
        }
    }

	public void StopMovie()
	{
    }

    IEnumerator WaitMovieEnded()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (OnMovieEnded != null)
            OnMovieEnded();
    }
}
