using System;

/// <summary>
/// Map levels handed to the draw factory; the values are the c2DMapGroup types that are created.
/// </summary>
[Serializable]
public class c2DMap
{
	public enum TYPE
	{
		WORLD = (int)c2DMapGroup.e.TYPE_WORLD,
		KINGAREA = (int)c2DMapGroup.e.TYPE_REGION,
		DISTRICT = (int)c2DMapGroup.e.TYPE_RESAREA,
		TILES = (int)c2DMapGroup.e.TYPE_ARENA,
	}
}

/// <summary>
/// Slots of c2DMapWaypointGUI.AnimTable (5 entries, the animation type index), in DrawAnim's order.
/// </summary>
[Serializable]
public enum e2DMapAnimType
{
	PRE_BATTLE = 0,
	MIDDLE_RELAY = 1,
	NOMAL_ICON = 2,
	POST_BATTLE = 3,
	MACH_BATTLE = 4,
}
