/*
 * The in-game HUD: the photography button, the pause button (and Escape) that open the pause screen,
 * and the rock-throwing part. Hidden through its CanvasGroup until Open().
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
	public static HUD m_This;

	// Its click runs Player.ExecutePhotography
	public Button m_PhotographyModeButton;
	// Its click runs OnPauseButton
	public Button m_PauseButton;
	public PauseScreen m_PauseScreen;
	public GameObject m_RockThrowingHUD;
	public bool m_ShowPhotographyHUD;
	// While true, Escape opens the pause screen
	public bool m_GetEscapeInput = true;

	CanvasGroup m_CanvasGroup;

	void Awake()
	{
		m_This = this;
		m_CanvasGroup = GetComponent<CanvasGroup>();
		Show(false);
	}

	void Update()
	{
		if(m_GetEscapeInput && Input.GetKeyDown(KeyCode.Escape))
			OnPauseButton();
	}

	public static void Open()
	{
		m_This.Show(true);
	}

	void Show(bool show)
	{
		m_CanvasGroup.alpha = show ? 1f : 0f;
		m_CanvasGroup.interactable = show;
		m_CanvasGroup.blocksRaycasts = show;
	}

	public static void ActivateRockThrowingHUD(bool activate)
	{
		m_This.m_RockThrowingHUD.SetActive(activate);
	}

	public void OnPauseButton()
	{
		m_PauseScreen.Open();
	}
}
