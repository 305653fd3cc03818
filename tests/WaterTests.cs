/*
 * Water ripples: a drag across the water mesh, up to its edges, raises it around the touched cell
 * without leaving the buffers; a still touch, or a drag over another collider, leaves the water alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaterTests : SceneTest
{
	static float MaxHeight(System.Func<Vector3, bool> where = null)
	{
		float max = 0f;
		foreach(Vector3 v in ExampleHost.Find("Water").GetComponent<MeshFilter>().mesh.vertices.Where(where ?? (v => true)))
			max = Mathf.Max(max, Mathf.Abs(v.y));
		return max;
	}

	[Fact]
	public void DragRipplesTheSideUnderTheFinger()
	{
		Run("touch 0 540 476", "frames 1", "touch 0 555 476", "frames 1");
		Assert.True(MaxHeight(v => v.x < 0f) > MaxHeight(v => v.x > 0f));
		NextRun();
		Run("frames 2", "touch 0 740 476", "frames 1", "touch 0 725 476", "frames 1");
		Assert.True(MaxHeight(v => v.x > 0f) > MaxHeight(v => v.x < 0f));
	}

	[Fact]
	public void DragOnTheWaterRipplesItInRange()
	{
		Run("touch 0 640 476", "frames 40", "lift 0", "frames 3", "touch 0 640 300", "frames 1", "touch 0 660 300", "frames 3", "lift 0", "frames 3");
		Assert.Equal(0f, MaxHeight());
		Run("touch 0 640 476", "frames 1", "touch 0 660 476", "frames 3", "lift 0", "frames 3");
		Assert.True(MaxHeight() > 0f);
		// A drag at the far corner stays inside the edges, which stay flat.
		Run("touch 0 729 491", "frames 1", "touch 0 729 506", "frames 3", "lift 0", "frames 3");
		Assert.DoesNotContain("Error", m_Out.ToString());
		for(int frame = 0; frame < 2; frame++, Run("frames 1"))
			Assert.Equal(0f, MaxHeight(v => Mathf.Abs(v.x) > 4.99f || Mathf.Abs(v.z) > 4.99f));
	}
}
