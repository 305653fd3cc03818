/*
 * Rock throwing: picking up, aiming by touch and mouse, the throw reaching its target, and the
 * cancel, through Player as the example joins it (the clips' events come by `call`).
 */
using UnityEngine;
using Xunit;

public class RockTests : SceneTest
{
	static bool Destroyed(string name) => ExampleHost.Find(name).GetComponent<DestructibleObject>().IsDestroyed();

	void PickUp()
	{
		Run("key E", "frames 2", "call Player PickupRock", "frames 2", "call Player PickupFinished", "frames 1");
		Assert.Equal(NPCState.RockThrowing, Player.PlayerState);
	}

	[Fact]
	public void ThrowsReachTheirTargetsAndSkipDestroyedOnes()
	{
		Run("key E", "frames 2", "release E", "frames 1");
		Assert.Equal(NPCState.Free, Player.PlayerState);

		Run("call Player set_m_RockThrowingEnabled true");
		PickUp();
		Run("touch 0 640 300", "frames 1", "touch 0 580 354", "frames 1", "touch 0 540 390", "frames 1", "lift 0", "frames 2",
			"call Player ReleaseRock", "frames 90");
		Assert.True(Destroyed("TargetLeft"));
		Assert.False(Destroyed("TargetRight"));

		Run("call Player set_m_RockAutoAim true", "call Player PickupRock", "call Player PickupFinished",
			"click 0", "frames 1", "unclick 0", "frames 1", "call Player ReleaseRock", "frames 90");
		Assert.True(Destroyed("TargetRight"));

		Run("call Player PickupRock", "call Player PickupFinished", "touch 0 640 300", "frames 1", "touch 0 740 300", "frames 1",
			"lift 0", "frames 2", "call Player ReleaseRock", "frames 2");
		Rock rock = Object.FindObjectOfType<Rock>();
		Run("frames 90");
		Assert.True(rock == null);
		Assert.True(Player.m_This.transform.eulerAngles.y > 45f);
		Run("release E", "frames 1");
		Assert.Equal(NPCState.Free, Player.PlayerState);
	}

	[Fact]
	public void LettingGoOfEBeforeTheThrowCancels()
	{
		// The cancel act, here one that prompts, plays once the player is Free.
		Run("call Player set_m_RockThrowingEnabled true", "call Player set_m_OnRockThrowingCancelledAct Prompt");
		PickUp();
		Assert.NotNull(Object.FindObjectOfType<Rock>());
		Run("release E", "frames 2");
		Assert.Equal(NPCState.Prompt, Player.PlayerState);
		Assert.Null(Object.FindObjectOfType<Rock>());
		Assert.False(Player.m_This.GetComponent<Animator>().GetBool("IsRockThrowing"));
	}
}
