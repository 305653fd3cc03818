using UnityEngine;
using Xunit;

public class WalkingTests : SceneTest
{
	[Fact]
	public void KeysWalkThePlayer()
	{
		Run("key W", "frames 30");
		Assert.True(Player.m_This.GetComponent<Animator>().GetFloat(NPC.MOVE_SPEED) > 0f);
		Run("release W", "frames 30");
	}

	[Fact]
	public void ShoveResetsLayerWeightAfterTwoSeconds()
	{
		Run("call Player PlayImpactResponse_Left", "frames 10");
		Animator animator = Player.m_This.GetComponent<Animator>();
		Assert.Equal(0.8f, animator.GetLayerWeight(1));
		Assert.Equal(1, animator.GetInteger("ShoveLR"));
		Run("frames 180");
		Assert.Equal(0f, animator.GetLayerWeight(1));
	}
}
