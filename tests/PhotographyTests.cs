/*
 * Photography mode (entering, looking within bounds, zooming, leaving) and focus-exposure with the
 * snapshot, through Player as the example joins it.
 */
using UnityEngine;
using Xunit;

public class PhotographyTests : SceneTest
{
	Camera m_Camera => PlayerCamera.m_This.m_Camera;

	/// <summary>
	/// Standing at (0, 0, 10) puts the player in PhotoVolume, which enables photography. The
	/// release of C is harmless when the button is the trigger used.
	/// </summary>
	void EnterPhotography(string how)
	{
		Run("place Player 0 0 10", "frames 2", how, "frames 1", "release C", "frames 1");
		Assert.Equal(NPCState.Photography, Player.PlayerState);
	}

	[Fact]
	public void PhotographyOnlyWhenEnabledLooksWithinBoundsZoomsAndRestores()
	{
		// Outside the volume, neither C nor the photography button leaves the Free state.
		Run("key C", "frames 1", "release C", "press PhotographyButton", "frames 1");
		Assert.Equal(NPCState.Free, Player.PlayerState);

		// The look bounds are measured from the node's rotation.
		ExampleHost.Find("PhotographyNode").transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		EnterPhotography("press PhotographyButton");
		PhotographySounds sounds = Object.FindObjectOfType<PhotographySounds>();
		Assert.True(sounds.m_LowFilter.enabled && sounds.m_ReverbFilter.enabled);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		// The long drag, held for 60 frames, ends at 130 yaw, which is the node's 90 plus 40, and
		// at 20 pitch. These are where the look bounds stop it.
		Run("touch 0 640 360", "frames 1", "touch 0 660 360", "frames 1", "touch 0 1260 100", "frames 60", "lift 0", "frames 2");
		Assert.Equal(130f, m_Camera.transform.eulerAngles.y, 1f);
		Assert.Equal(20f, m_Camera.transform.eulerAngles.x, 1f);

		// Two fingers spreading from 200 to 600 pixels apart narrow the field of view.
		Run("touch 0 540 360", "touch 1 740 360", "frames 1", "touch 0 440 360", "touch 1 840 360", "frames 1",
			"touch 0 340 360", "touch 1 940 360", "frames 5", "lift 0", "lift 1", "frames 2");
		Assert.True(m_Camera.fieldOfView < 60f);

		Run("call Managers ExitPhotography");
		// Exiting restores the field of view to 60, frees the player and unlocks the cursor at
		// once. The audio filters switch off only after a frame.
		Assert.Equal(60f, m_Camera.fieldOfView);
		Assert.Equal(NPCState.Free, Player.PlayerState);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Run("frames 1");
		Assert.False(sounds.m_LowFilter.enabled || sounds.m_ReverbFilter.enabled);
	}

	[Fact]
	public void FocusExposureSnapshotByTouchMouseAndSpace()
	{
		EnterPhotography("key C");
		Run("press TakePhotoButton", "frames 1");
		Assert.Equal(NPCState.FocusExposure, Player.PlayerState);
		// A touch held away from the centre takes no photograph.
		Run("touch 0 100 100", "frames 60", "lift 0", "frames 3");
		Assert.Empty(PhotographyManager.m_This.m_Photographs);

		Run("touch 0 640 360", "frames 40");
		Assert.True(PlayerCamera.m_This.m_Exposure > 0f);
		Run("lift 0", "frames 1");
		PhotographyManager.Photograph photo = Assert.Single(PhotographyManager.m_This.m_Photographs);
		Assert.Equal(PlayerCamera.m_This.m_Exposure, photo.m_Exposure);
		// The photograph records the player's spot at (0, 0, 10) raised by 1.6.
		Assert.Equal(new Vector3(0f, 1.6f, 10f), photo.m_Position);
		Assert.Equal(NPCState.Free, Player.PlayerState);

		EnterPhotography("press PhotographyButton");
		// The second photograph comes from a mouse press held for 20 frames at the centre.
		Run("press TakePhotoButton", "mouse 640 360", "click 0", "frames 20", "unclick 0", "frames 1");
		Assert.Equal(2, PhotographyManager.m_This.m_Photographs.Count);

		EnterPhotography("key C");
		// The third photograph is completed by releasing Space.
		Run("press TakePhotoButton", "click 0", "frames 1", "key Space", "frames 20", "release Space", "frames 1");
		Assert.Equal(3, PhotographyManager.m_This.m_Photographs.Count);
		Assert.Equal(NPCState.Free, Player.PlayerState);
	}
}
