/*
 * The steps of the player's rock throwing: waiting to aim (Idle), picking a rock up, and throwing it.
 */
public enum RockThrowingState
{
	Idle,
	PickingUp,
	Throwing
}
