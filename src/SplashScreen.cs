/*
 * Shows a canvas group once, fading its alpha in and then, through a chained callback, back out.
 * It is driven by unscaled time, so it keeps animating when the time scale changes. Static calls
 * reach the single registered instance.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	public CanvasGroup	m_CanvasGroup;
	FloatAnimator		m_AlphaAnimator = new FloatAnimator();

	static SplashScreen m_This = null;

	void Awake()
	{
		m_This = this;

		// Now close ////////////////
		m_CanvasGroup.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		m_This = null;
	}

	public static bool Finished()
	{
		if(m_This != null)
			return(m_This.m_AlphaAnimator.IsAnimating() == false);
		
		return(true);
	}

	public static void DestroyScreen()
	{
		if(m_This != null)
		{
			GameObject.Destroy(m_This.gameObject);
			// Destroy is deferred to the end of the frame, so clearing the reference now makes
			// Finished report true at once.
			m_This = null;
		}
	}

	public static void Open()
	{
		if(m_This != null)
		{
			m_This._open();
		}
	}

	void _open()
	{
		// Make it visible
		m_CanvasGroup.gameObject.SetActive(true);
		
		// Animate the alpha from zero up to 1, then queue the fade out
		m_CanvasGroup.alpha = m_AlphaAnimator.Set (Tweener.EaseType.Linear, 1.5f, 0.0f, 0.0f,  1.0f, QueueFadeOut);
	}

	void QueueFadeOut()
	{
		m_AlphaAnimator.Set(Tweener.EaseType.Linear, 2.0f, 2.0f, 1.0f, 0.0f, null);
	}

	void Update()
	{
		if(m_AlphaAnimator.Updatable() == true)
		{
			m_CanvasGroup.alpha = m_AlphaAnimator.Update (Time.unscaledDeltaTime);
		}
	}
}
