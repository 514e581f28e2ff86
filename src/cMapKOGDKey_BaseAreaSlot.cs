/*
 * Key table of eleven slots for an area slot: an ID, a position slot, and three x/y/z triples for
 * area, panel and event icon.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_BaseAreaSlot : cMapKOGDKeyBase
{
	public enum e
	{
		ID = 0,
		SLOT,
		POS_X,
		POS_Y,
		POS_Z,
		PANEL_X,
		PANEL_Y,
		PANEL_Z,
		event_icon_x,
		event_icon_y,
		event_icon_z,
		
		KEY_COUNT
	}
	/// <summary>
	/// Only the x and y positions get public constants, 2 and 3; the z slot is reached through
	/// e.POS_Z.
	/// </summary>
	public const int POS_X = (int)e.POS_X, POS_Y = (int)e.POS_Y;
	
	public cMapKOGDKey_BaseAreaSlot() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "base_area_id");
		SetKey(1, "area_pos");
		SetKey(2, "area_x");
		SetKey(3, "area_y");
		SetKey(4, "area_z");
		SetKey(5, "panel_x");
		SetKey(6, "panel_y");
		SetKey(7, "panel_z");
		SetKey(8, "event_icon_x");
		SetKey(9, "event_icon_y");
		SetKey(10, "event_icon_z");
	}
}
