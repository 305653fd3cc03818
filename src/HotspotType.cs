/*
 * The kinds of hotspot in the world, each shown with its own sprite (see SpriteDepot).
 */
public enum HotspotType
{
	Photography,
	RockThrowing
}
