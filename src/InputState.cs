/*
 * The stages an InputManager.InputDetails moves through, from press to release.
 */
public enum InputState
{
	None,
	DownBegin,
	Down,
	Pending,
	CheckingTap,
	Tap,
	HoldBegin,
	Hold,
	HoldEnd,
	DragBegin,
	Drag,
	DragEnd
}
