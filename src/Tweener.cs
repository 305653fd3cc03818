/*
 * Easing curves for animations: maps an animation's progress from 0 to 1 onto the eased
 * progress. Linear is the only curve the game uses.
 */
public static class Tweener
{
	public enum EaseType
	{
		Linear
	}

	public static float Ease(EaseType ease, float t)
	{
		// Linear: the progress is the eased progress.
		return t;
	}
}
