/*
 * Walking by touch, keys and controller, and the shove responses, through Player as the example
 * joins it.
 */
using UnityEngine;
using Xunit;

public class WalkingTests : SceneTest
{
	Animator m_Animator => Player.m_This.GetComponent<Animator>();

	[Fact]
	public void TouchDragTurnsAndWalksThePlayer()
	{
		// A 20 pixel drag does not start walking, while the later 100 pixel drag to the right
		// turns the player toward 90 and walks.
		Run("touch 0 640 360", "frames 1", "touch 0 660 360", "frames 30");
		Assert.Equal(0f, m_Animator.GetFloat(NPC.MOVE_SPEED));

		Run("touch 0 740 360", "frames 60");
		Assert.InRange(Player.m_This.transform.eulerAngles.y, 80f, 100f);
		Assert.Equal(1f, m_Animator.GetFloat(NPC.MOVE_SPEED));
		Assert.Equal(0, m_Animator.GetInteger(NPC.IDLETOWALKDIR));

		// Held still while the camera maintains direction, the finger keeps the player on its way.
		Run("call PlayerCamera set_m_MaintainDirection true", "frames 5");
		Assert.Equal(new Vector2(1f, 0f), Player.m_This.GetSampledInput());

		// Lifting the finger stops the player and sets the idle-to-walk direction to -1.
		Run("lift 0", "frames 10");
		Assert.Equal(0f, m_Animator.GetFloat(NPC.MOVE_SPEED));
		Assert.Equal(-1, m_Animator.GetInteger(NPC.IDLETOWALKDIR));
	}

	[Fact]
	public void KeysTurnAndShiftRuns()
	{
		// A turns the player toward 270 at input magnitude 1, and Shift doubles the magnitude to
		// 2.
		Run("key A", "frames 60");
		Assert.InRange(Player.m_This.transform.eulerAngles.y, 260f, 280f);
		Assert.Equal(1f, m_Animator.GetFloat(NPC.MOVE_SPEED));
		Assert.Equal(1f, Player.m_This.GetSampledInput().magnitude);
		Run("key LeftShift", "frames 1");
		Assert.Equal(2f, Player.m_This.GetSampledInput().magnitude);
	}

	[Fact]
	public void ControllerStickWalksAndBRuns()
	{
		// The stick held back turns the player toward 180 at magnitude 0.5, and B raises it to 3.
		Run("axis L_YAxis -1", "frames 90");
		Assert.InRange(Player.m_This.transform.eulerAngles.y, 170f, 190f);
		Assert.Equal(0.5f, Player.m_This.GetSampledInput().magnitude);
		Run("button B 1", "frames 1");
		Assert.Equal(3f, Player.m_This.GetSampledInput().magnitude);
	}

	[Fact]
	public void ShoveResetsLayerWeightAfterTwoSeconds()
	{
		// A left shove sets layer 1 to 0.8 with ShoveLR 1. After 190 frames in all, the weight is
		// back to 0.
		Run("call Player PlayImpactResponse_Left", "frames 10");
		Assert.Equal(0.8f, m_Animator.GetLayerWeight(1));
		Assert.Equal(1, m_Animator.GetInteger("ShoveLR"));
		Run("frames 180");
		Assert.Equal(0f, m_Animator.GetLayerWeight(1));
	}
}
