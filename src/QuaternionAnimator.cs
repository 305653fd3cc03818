/*
 * Animates a rotation. The player only constructs one, to sample the camera's look; nothing more
 * of it is used.
 */
public class QuaternionAnimator
{
}
