/*
 * What an NPC is doing; NPC.Update runs the matching Update_ method.
 */
public enum NPCState
{
	Free,
	Photography,
	InCinematic,
	RockThrowing,
	Escort,
	Prompt,
	FocusExposure
}
