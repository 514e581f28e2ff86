/*
 * Routes arena updates by a byte sub-type. Codes 1 to 6 each call a different cFormArena method
 * with the mixed array, and code 7 sends the array's first int to the main bubble form.
 */
using System;

[Serializable]
public class CT_Arena : NetPacketClient
{
	public DATA_BYTE bServerData;

	public DATA_MIXED_ARRAY bServerData1;

	public CT_Arena(int id)
		: base(id)
	{
		bServerData = new DATA_BYTE(args);
		bServerData1 = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData.Value;
		MudDataMixedArray value2 = bServerData1.Value;
		cFormArena cFormArena2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormArena)) as cFormArena;
		// Codes outside 1 to 7 match no case and have no effect. Each case also does nothing when
		// its form is missing.
		switch (value)
		{
		case 1:
			if (cFormArena2 != null)
			{
				cFormArena2.SetArenaInit(value2);
			}
			break;
		case 2:
			if (cFormArena2 != null)
			{
				cFormArena2.UpdateArenaSelf(value2);
			}
			break;
		case 3:
			if (cFormArena2 != null)
			{
				cFormArena2.UpdateArenaSelfReward(value2);
			}
			break;
		case 4:
			if (cFormArena2 != null)
			{
				cFormArena2.UpdateArenaReward(value2);
			}
			break;
		case 5:
			if (cFormArena2 != null)
			{
				cFormArena2.UpdateArenaFight(value2);
			}
			break;
		case 6:
			if (cFormArena2 != null)
			{
				cFormArena2.UpdateArenaTimes(value2);
			}
			break;
		case 7:
		{
			cFormMainBubble cFormMainBubble2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) as cFormMainBubble;
			if (cFormMainBubble2 != null)
			{
				// Only item 0 is read for this code; the rest of the array is ignored.
				cFormMainBubble2.UpdateArenaArray(value2.GetItem_INT(0));
			}
			break;
		}
		}
	}
}
