/*
 * Holds an inspector-edited map from hotspot type to sprite and serves it statically from the
 * instance set in Awake.
 */
using UnityEngine;
using FullInspector;
using System.Collections.Generic;

public class SpriteDepot : BaseBehavior
{
	private static SpriteDepot m_This = null;

	[InspectorHeader ("Hotspot Information", true)]
	public Dictionary<HotspotType, Sprite> m_HotspotSprites;

	protected override void Awake ()
	{
		base.Awake();
		m_This = this;
	}

	public static Sprite GetHotspotSprite (HotspotType type)
	{
		if (m_This == null)
		{
			return null;
		}
		// A type missing from the map throws KeyNotFoundException.
		return m_This.m_HotspotSprites [type];
	}
}
