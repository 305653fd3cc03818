/*
 * The base of the game's screens. Open keeps the callback and shows the screen's canvas group
 * (active, visible, taking input); Close runs the callback and hides it again.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour
{
	public CanvasGroup				m_CanvasGroup;
	protected ScreenClosedCallback	m_Callback;

	public virtual void Start()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void Open(ScreenClosedCallback callback)
	{
		m_Callback = callback;
		_open();
	}

	public virtual void Close()
	{
		if(m_Callback != null)
		{
			m_Callback();
		}

		_close();
	}

	protected virtual void _open()
	{
		m_CanvasGroup.gameObject.SetActive(true);
		m_CanvasGroup.alpha = 1.0f;
		m_CanvasGroup.interactable = true;
		m_CanvasGroup.blocksRaycasts = true;
	}

	protected virtual void _close()
	{
		m_CanvasGroup.alpha = 0.0f;
		m_CanvasGroup.interactable = false;
		m_CanvasGroup.blocksRaycasts = false;
		m_CanvasGroup.gameObject.SetActive(false);
	}
}
