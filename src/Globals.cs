/*
 * Game-wide values: the player's walk, run and turn speeds, and the control method last used
 * (InputManager sets it each frame from the device that gave input).
 */
public class Globals
{
	public class GameData
	{
		public float m_PlayerWalkSpeed = 1.5f;
		public float m_PlayerRunSpeed = 3f;
		public float m_PlayerTurnSpeed = 5f;
	}

	public static GameData GAMEDATA = new GameData();
	// TouchScreen also covers the controller, which Player reads whenever keys and mouse are not in use
	public static ControlMethod m_ActiveControlMethod = ControlMethod.TouchScreen;
}

public enum ControlMethod
{
	TouchScreen,
	MouseKeyboard
}
