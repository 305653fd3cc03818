/*
 * Flashes the screen white: a full-screen image fades in, the callback runs at full white, and the
 * image fades out again. Driven by unscaled time, so it runs while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteScreenFlash : MonoBehaviour
{
	public Image		m_Image;
	public float		m_FadeTime = 0.3f;
	FloatAnimator		m_AlphaAnimator = new FloatAnimator();
	FloatAnimator.Callback	m_Callback;

	public void DoWhiteFlash(FloatAnimator.Callback callback)
	{
		m_Callback = callback;
		m_Image.enabled = true;
		SetAlpha(m_AlphaAnimator.Set(Tweener.EaseType.Linear, m_FadeTime, 0.0f, 0.0f, 1.0f, AtWhite));
	}

	void AtWhite()
	{
		m_Callback();
		m_AlphaAnimator.Set(Tweener.EaseType.Linear, m_FadeTime, 0.0f, 1.0f, 0.0f, FadedOut);
	}

	void FadedOut()
	{
		m_Image.enabled = false;
	}

	void SetAlpha(float alpha)
	{
		Color color = m_Image.color;
		color.a = alpha;
		m_Image.color = color;
	}

	void Update()
	{
		if(m_AlphaAnimator.Updatable() == true)
		{
			SetAlpha(m_AlphaAnimator.Update(Time.unscaledDeltaTime));
		}
	}
}
