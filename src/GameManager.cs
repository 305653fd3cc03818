/*
 * Runs the scene: opens the splash screen when the scene starts and destroys it once it has faded
 * out. Paused is true while the pause screen has the game paused.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	// Set by the pause screen from its opening until it is resumed
	public static bool m_Paused = false;

	public static bool Paused()
	{
		return(m_Paused);
	}

	void Start()
	{
		SplashScreen.Open();
	}

	void Update()
	{
		if(SplashScreen.Finished() == true)
		{
			SplashScreen.DestroyScreen();
		}
	}
}
