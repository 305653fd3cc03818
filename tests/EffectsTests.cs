/*
 * The water plane, the splash, the polygons, the movie, the sprite depot and the scene helpers,
 * through the scene as the example joins them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the scene that SceneTest has already built and run for two frames, and
/// these tests pass only the Screen helper's coordinates through the touch commands.
/// </summary>
public class EffectsTests : SceneTest
{
	/// <summary>
	/// Takes the largest red channel over every vertex colour of the WaterPlane mesh. The tests
	/// read 0.5 as calm water, 1 as a fully held ripple, and any other value as a ripple or impulse
	/// in progress.
	/// </summary>
	static float MaxRed() => ExampleHost.Find("WaterPlane").GetComponent<MeshFilter>().mesh.colors.Max(c => c.r);

	/// <summary>
	/// Projects a world point on the y = 0 plane through the player camera. The invariant
	/// formatting keeps a '.' as the decimal mark whatever the culture, so the touch command text
	/// splits into its two numbers.
	/// </summary>
	static string Screen(float x, float z)
	{
		Vector3 p = PlayerCamera.m_This.m_Camera.WorldToScreenPoint(new Vector3(x, 0f, z));
		return System.FormattableString.Invariant($"{p.x} {p.y}");
	}

	[Fact]
	public void PlaneRipplesInRedExceptOnEdgeCellsAndImpulsesStayInRange()
	{
		// The corners, the edges and the cells whose ripple would reach past the stepped cells (the
		// second row, the last three, the right column) are skipped, each in a new run, before
		// its first impulse.
		foreach(float x in new float[] { -4.99f, 0f, 4.99f })
			foreach(float z in new float[] { 35.01f, 35.6f, 40f, 44.3f, 44.99f })
				if(z != 40f || x != 0f)
				{
					// Without a fresh scene, a ripple left by an earlier touch would still raise
					// MaxRed. The two frames let the new scene start before the touch lands.
					NextRun();
					// The hold of 34 frames matches the one that drives the centre cell to 1
					// further down. An edge cell that ends at exactly 0.5 was therefore skipped,
					// not just held too briefly.
					Run("frames 2", "touch 0 " + Screen(x, z), "frames 34", "lift 0", "frames 1");
					Assert.Equal(0.5f, MaxRed());
				}
		// A drag reddens the vertices under the finger, and every other vertex, to the far row,
		// shows calm water.
		Run("touch 0 " + Screen(-2f, 38f), "frames 1", "touch 0 " + Screen(-1f, 38f), "frames 1", "lift 0");
		Mesh plane = ExampleHost.Find("WaterPlane").GetComponent<MeshFilter>().mesh;
		// Sorts the vertex indices by red and takes the last one, which is the reddest vertex;
		// among equal reds the highest index wins.
		Vector3 reddest = plane.vertices[Enumerable.Range(0, plane.vertexCount).OrderBy(i => plane.colors[i].r).Last()];
		// Mesh vertices are local, so the touch at world (-2, 38) is compared with (-2, -2). This
		// holds with the plane centred at world z 40, as the 35.01 to 44.99 edge coordinates above
		// assume.
		Assert.InRange((reddest - new Vector3(-2f, 0f, -2f)).magnitude, 0f, 1f);
		// Checking the minimum as well as the maximum shows that the drag pushed no vertex below
		// the calm value.
		Assert.Equal(0.5f, plane.colors.Min(c => c.r));
		Run("touch 0 " + Screen(0f, 40f), "frames 34", "lift 0", "frames 1");
		Assert.Equal(1f, MaxRed());
		// The 90 frames let the centre ripple settle before the loop samples MaxRed each frame.
		Run("frames 90");
		bool impulse = false;
		for(int frame = 0; frame < 300; frame++)
		{
			Run("frames 1");
			// The |= keeps the flag true once any single frame in the 300 shows red away from 0.5.
			impulse |= MaxRed() != 0.5f;
		}
		// An output with no "Error" in it, across the whole run, is what this test takes as the
		// impulses staying in range.
		Assert.DoesNotContain("Error", m_Out.ToString());
		Assert.True(impulse);
	}

	[Fact]
	public void SplashImagesCrossFadeDifferentConceptImagesAndDrift()
	{
		// The splash has two renderers, and r[0] and r[1] trade opacity over the checked frames.
		Renderer[] r = ExampleHost.Find("SplashImage").GetComponent<SplashImage>().m_Renderer;
		Assert.StartsWith("Concept/", r[0].material.mainTexture.name);
		Assert.NotEqual(r[0].material.mainTexture.name, r[1].material.mainTexture.name);
		float z = r[0].transform.position.z;
		Run("frames 300");
		// After 300 frames the first image is opaque to two decimals and has moved toward lower z.
		Assert.Equal(1f, r[0].material.color.a, 2);
		Assert.Equal(0f, r[1].material.color.a, 2);
		Assert.True(r[0].transform.position.z < z);
		Run("frames 480");
		// After 480 more frames the opacities have swapped, and the images still differ even
		// though new pictures may have been chosen.
		Assert.Equal(0f, r[0].material.color.a, 2);
		Assert.Equal(1f, r[1].material.color.a, 2);
		Assert.NotEqual(r[0].material.mainTexture.name, r[1].material.mainTexture.name);
	}

	[Fact]
	public void SplashScreenFadesInHoldsFadesOutOnUnscaledTimeThenGoes()
	{
		CanvasGroup group = ExampleHost.Find("SplashCanvas").GetComponent<CanvasGroup>();
		// With time scale 0, scaled time stands still, so any fade seen below has to run on
		// unscaled time.
		Time.timeScale = 0f;
		// The fade-in is done within 88 frames, the hold covers at least 120 more, the fade is
		// near half after 60 more, and the splash is destroyed 62 frames later.
		Run("frames 88");
		Assert.Equal(1f, group.alpha, 2);
		Run("frames 120");
		Assert.Equal(1f, group.alpha, 2);
		Run("frames 60");
		Assert.Equal(0.5f, group.alpha, 1);
		Run("frames 62");
		Assert.Null(ExampleHost.Find("SplashScreen"));
	}

	[Fact]
	public void ScreenFillingQuadSitsAtTheNearPlaneOnlyWithACamera()
	{
		Camera camera = PlayerCamera.m_This.m_Camera;
		Vector3[] v = ExampleHost.Find("ScreenFillingPolygon").GetComponent<MeshFilter>().sharedMesh.vertices;
		foreach(Vector3 corner in v)
			Assert.Equal(camera.nearClipPlane, Vector3.Dot(corner, camera.transform.forward), 3);
		// This is the near-plane height for a 60 degree vertical field of view. For a near
		// distance of 0.3, the height is 2·0.3·0.5774 = 0.3464 and the width at 1280/720 is
		// 0.6158.
		float height = 2f * camera.nearClipPlane * Mathf.Tan(30f * Mathf.Deg2Rad);
		Assert.Equal(height * 1280f / 720f, (v[1] - v[0]).magnitude, 3);
		Assert.Equal(height * 1280f / 720f, (v[2] - v[0]).magnitude, 3);

		GameObject none = new GameObject("NoCamera");
		none.AddComponent<ScreenFillingPolygon>();
		// One frame gives the component its chance to build. Without a camera, the MeshFilter
		// exists but holds no mesh.
		Run("frames 1");
		Assert.Null(none.GetComponent<MeshFilter>().sharedMesh);
	}

	[Fact]
	public void SpritesheetShowsTheDisabledCellOnlyWhenBothIndicesAreSet()
	{
		SpritesheetPolygon sheet = ExampleHost.Find("SpritesheetPolygon").GetComponent<SpritesheetPolygon>();
		Mesh mesh = sheet.GetComponent<MeshFilter>().mesh;
		// The UVs (0.25, 1) and (0.5, 0.75) describe a quarter-size cell in the second column of
		// the top row.
		Assert.Equal(new Vector2(0.25f, 1f), mesh.uv[0]);
		Assert.Equal(new Vector2(0.5f, 0.75f), mesh.uv[3]);
		// The mesh is fetched again after each SetBtnState, because the call rewrites the UVs.
		sheet.SetBtnState(false);
		Assert.Equal(new Vector2(0.75f, 0.25f), sheet.GetComponent<MeshFilter>().mesh.uv[0]);
		// With the disabled row set to -1, a disabled state falls back to the normal cell.
		sheet.m_DisabledRow = -1;
		sheet.SetBtnState(false);
		Assert.Equal(new Vector2(0.25f, 1f), sheet.GetComponent<MeshFilter>().mesh.uv[0]);
	}

	[Fact]
	public void MoviePlaysWithItsOptionsAndEnds()
	{
		// Intro.mp4 was played while the scene started, with the hidden, fill options.
		Assert.Contains("Handheld plays Intro.mp4 (Hidden, Fill)", m_Out.ToString());
		StreamMovieAsset movie = ExampleHost.Find("IntroMovie").GetComponent<StreamMovieAsset>();
		bool ended = false;
		movie.OnMovieEnded += () => ended = true;
		// Passing true, true selects cancel-on-input and aspect-fit. The ended event has fired by
		// the time the call returns.
		Run("call IntroMovie PlayMovie Outro.mp4 true true null");
		Assert.Contains("Handheld plays Outro.mp4 (CancelOnInput, AspectFit)", m_Out.ToString());
		Assert.True(ended);
		// Escape still pauses the game once the movie is over.
		Run("key Escape", "frames 1");
		Assert.True(GameManager.Paused());
	}

	[Fact]
	public void SpriteDepotServesItsSpritesAndNullWithoutADepot()
	{
		Sprite sprite = SpriteDepot.GetHotspotSprite(HotspotType.RockThrowing);
		Assert.Same(ExampleHost.Find("SpriteDepot").GetComponent<SpriteDepot>().m_HotspotSprites[HotspotType.RockThrowing], sprite);
		// Destroy takes effect at the end of the frame, so one frame must run before the lookup
		// returns null.
		Object.Destroy(ExampleHost.Find("SpriteDepot"));
		Run("frames 1");
		Assert.Null(SpriteDepot.GetHotspotSprite(HotspotType.RockThrowing));
	}

	[Fact]
	public void SceneHelpersDoTheirPart()
	{
		// Both animation states run at the same speed, and that speed lies within 0.5 to 1.5.
		float[] speeds = ExampleHost.Find("Reeds").GetComponent<Animation>().Cast<AnimationState>().Select(s => s.speed).ToArray();
		Assert.Equal(2, speeds.Length);
		Assert.Equal(speeds[0], speeds[1]);
		Assert.InRange(speeds[0], 0.5f, 1.5f);
		Assert.Same(PlayerCamera.m_This.m_Camera, ExampleHost.Find("WorldCanvas").GetComponent<Canvas>().worldCamera);
		Assert.Equal(3000, ExampleHost.Find("Glow").GetComponent<Renderer>().material.renderQueue);
		// Glow keeps the render queue of 3000, while its SetRenderQueue component is gone.
		Assert.Null(ExampleHost.Find("Glow").GetComponent<SetRenderQueue>());
		Assert.Equal(new Color(0.4f, 0.6f, 1f, 1f), ExampleHost.Find("Tinted").GetComponent<Renderer>().material.color);
		Run("call ScreenDebugText Log hello");
		Assert.Equal("hello", ExampleHost.Find("DebugText").GetComponent<UnityEngine.UI.Text>().text);
		// RotationGizmo has lost its ShowRotationGizmo component, but ShowColliderAlways stays on
		// its object.
		Assert.Null(ExampleHost.Find("RotationGizmo").GetComponent<ShowRotationGizmo>());
		Assert.NotNull(ExampleHost.Find("ColliderAlways").GetComponent<ShowColliderAlways>());
	}
}
