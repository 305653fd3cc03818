/*
 * Trigger volumes, the acts and actions they run, the cinematic, escort and prompt states, and the
 * companion that walks together with the player.
 */
using UnityEngine;
using Xunit;

public class VolumeTests : SceneTest
{
	VolumeTrigger m_Volume => ExampleHost.Find("PhotoVolume").GetComponent<VolumeTrigger>();
	AudioSource m_UIAudio => GameUI.m_This.GetComponent<AudioSource>();

	[Fact]
	public void VolumeHandsPhotographyToThePlayerUntilLeft()
	{
		// Placing the player at (0, 0, 10) enters PhotoVolume, and two frames are enough for it to
		// fire.
		Run("place Player 0 0 10", "frames 2");
		Assert.Same(m_Volume.m_PhotographyNode, Player.m_This.m_FirstPersonPhotographyNode);
		Assert.True(Player.m_This.m_PhotographyEnabled);
		Assert.Equal("PhotoOpportunity", m_UIAudio.lastPlayed.name);
		// The sound is stopped here so that the check below shows that entering photography does
		// not replay it.
		m_UIAudio.Stop();
		Run("frames 10", "key C", "frames 1", "release C");
		Assert.False(m_UIAudio.isPlaying);
		Assert.Equal(NPCState.Photography, Player.PlayerState);
		Run("place Player 0 0 0", "frames 2");
		Assert.Null(Player.m_This.m_FirstPersonPhotographyNode);
		Assert.False(Player.m_This.m_PhotographyEnabled);
	}

	[Fact]
	public void CinematicEscortAndPromptActs()
	{
		// The InCinematic act hides the photography HUD and sets the FORCED_IDLE parameter.
		Run("place Player 0 0 10", "frames 2", "key C", "frames 1", "release C", "call Managers PlayAct InCinematic", "frames 1");
		Assert.Equal(NPCState.InCinematic, Player.PlayerState);
		Assert.False(PhotographyOverlay.m_This.m_ShowPhotographyHUD);
		Assert.Contains(Player.m_This.GetComponent<Animator>().parameters, p => p.Key == "FORCED_IDLE");

		// Escort hides the "mesh" object, yet a drag still turns the first-person view.
		Run("call Managers PlayAct Escort", "frames 1");
		Assert.False(ExampleHost.Find("mesh").activeSelf);
		Transform view = Player.m_This.m_FirstPersonViewController.transform;
		Quaternion before = view.rotation;
		Run("touch 0 640 360", "frames 1", "touch 0 700 360", "frames 1", "touch 0 760 360", "frames 1", "lift 0", "frames 3");
		Assert.NotEqual(before, view.rotation);

		// Under Prompt, 30 frames of W leave the move speed at 0.
		Run("call Managers PlayAct Prompt", "key W", "frames 30", "release W");
		Assert.Equal(NPCState.Prompt, Player.PlayerState);
		Assert.Equal(0f, Player.m_This.GetComponent<Animator>().GetFloat(NPC.MOVE_SPEED));

		Run("call Managers PlayAct Free", "frames 1");
		Assert.Equal(NPCState.Free, Player.PlayerState);
		Assert.True(ExampleHost.Find("mesh").activeSelf);
	}

	[Fact]
	public void CooldownHoldsBackStayCalls()
	{
		// With OnStay and a 2 second cooldown, the act fires within 3 frames. It stays held back
		// 63 frames after the first call, and is over by 143.
		m_Volume.m_WhenToTrigger = TriggerTime.OnStay;
		m_Volume.m_ColosseumActToPlay = "Prompt";
		m_Volume.m_Cooldown = 2f;
		Run("place Player 0 0 10", "frames 3");
		Assert.Equal(NPCState.Prompt, Player.PlayerState);
		Run("call Managers PlayAct Free", "frames 60");
		Assert.Equal(NPCState.Free, Player.PlayerState);
		Run("frames 80");
		Assert.Equal(NPCState.Prompt, Player.PlayerState);
	}

	[Fact]
	public void CallOnceDeactivatesTheVolumeOnceThePlayerLeavesWithItsNode()
	{
		m_Volume.m_CallOnce = true;
		m_Volume.m_ColosseumActToPlay = "Prompt";
		Run("place Player 0 0 10", "frames 2");
		Assert.Equal(NPCState.Prompt, Player.PlayerState);
		Assert.Same(m_Volume.m_PhotographyNode, Player.m_This.m_FirstPersonPhotographyNode);
		// Once the player leaves, CallOnce deactivates the volume and clears its node, so entering
		// again fires nothing.
		Run("call Managers PlayAct Free", "place Player 0 0 0", "frames 2");
		Assert.False(m_Volume.gameObject.activeSelf);
		Assert.Null(Player.m_This.m_FirstPersonPhotographyNode);
		Assert.False(Player.m_This.m_PhotographyEnabled);
		Run("place Player 0 0 10", "frames 2");
		Assert.Equal(NPCState.Free, Player.PlayerState);
	}

	[Fact]
	public void OnlyThePlayerFiresAPlayerVolume()
	{
		m_Volume.m_WhenToTrigger = TriggerTime.OnStay;
		m_Volume.m_ColosseumActToPlay = "Prompt";
		// With the volume moved away from the player, its only-player check stops anything else
		// inside from firing it. Clearing the flag lets that other collider fire it.
		Run("place PhotoVolume 0 0 20", "frames 2");
		Assert.Equal(NPCState.Free, Player.PlayerState);
		m_Volume.m_OnlyCallOnPlayer = false;
		Run("frames 2");
		Assert.Equal(NPCState.Prompt, Player.PlayerState);
	}

	[Fact]
	public void CompanionWaitsForThePlayerAndGoesOn()
	{
		Walktogether walk = ExampleHost.Find("Companion").GetComponent<Walktogether>();
		AudioSource audio = walk.GetComponent<AudioSource>();
		// The example logs OnWait and OnGo.
		int Waits() => m_Out.ToString().Split("Companion waits").Length - 1;
		int Goes() => m_Out.ToString().Split("Companion goes on").Length - 1;
		// A player 10 units behind makes the companion wait once and play a catch-up clip.
		Run("call Companion ToggleWalktogether true", "place Player 0 0 -10", "frames 30");
		Assert.Equal(1, Waits());
		Assert.StartsWith("CatchUpClips", audio.clip.name);
		audio.Stop();
		// At (2, 0, -4) the player is still too far behind. At (2, 0, -1) the companion goes on.
		Run("place Player 2 0 -4", "frames 30");
		Assert.Equal(0, Goes());
		Run("place Player 2 0 -1", "frames 30");
		Assert.Equal(1, Goes());
		Assert.False(audio.isPlaying);
		// Over 600 frames the companion does not wait again and moves on to a comfy clip.
		Run("frames 600");
		Assert.Equal(1, Waits());
		Assert.StartsWith("ComfyClips", audio.clip.name);
	}
}
