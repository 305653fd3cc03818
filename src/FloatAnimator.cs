/*
 * Animates one float: it holds at the start value through a delay, then eases to the end value
 * over a duration, and runs a callback once on arrival. The callback may start a new animation.
 */
public class FloatAnimator
{
	public delegate void Callback();

	Tweener.EaseType	m_Ease;
	float				m_Duration;
	float				m_Delay;
	float				m_From;
	float				m_To;
	// Time since Set, summed in double so that steps of 1/60 reach the end on the expected frame.
	double				m_Time;
	bool				m_Animating = false;
	Callback			m_Callback;

	public float Set(Tweener.EaseType ease, float duration, float delay, float from, float to, Callback callback)
	{
		m_Ease = ease;
		m_Duration = duration;
		m_Delay = delay;
		m_From = from;
		m_To = to;
		m_Callback = callback;
		m_Time = 0.0;
		m_Animating = true;
		return(from);
	}

	public float Update(float deltaTime)
	{
		m_Time += deltaTime;
		if(m_Time <= m_Delay)
			return(m_From);

		if(m_Time < m_Delay + m_Duration)
			return(m_From + (m_To - m_From) * Tweener.Ease(m_Ease, (float)(m_Time - m_Delay) / m_Duration));

		// Done. The callback is cleared before it runs, since it may call Set again.
		float to = m_To;
		Callback callback = m_Callback;
		m_Callback = null;
		m_Animating = false;
		if(callback != null)
			callback();

		return(to);
	}

	public bool IsAnimating()
	{
		return(m_Animating);
	}

	public bool Updatable()
	{
		return(m_Animating);
	}
}
