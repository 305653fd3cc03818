/*
 * An action that puts the player into a state, such as InCinematic, Escort, Prompt or back to Free.
 */
public class Action_SetPlayerState : Action_Base
{
	public NPCState m_State;

	public override void Execute()
	{
		Player.PlayerState = m_State;
	}
}
