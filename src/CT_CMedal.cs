/*
 * Loads medal state into g_PlayerProp. The Equal, Storage, Standby and exp data fill the wear,
 * get, not-get and medal experience counters and lists. control starts at 1 and drops after every
 * call, so only the first MsgUpdate on an instance does any work.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class CT_CMedal : NetPacketClient
{
	public int control;

	public DATA_LONG_ARRAY bServerData_Equal;

	public DATA_LONG_ARRAY bServerData_Storage;

	public DATA_MIXED_MAPPING bServerData_Standby;

	public DATA_MIXED_MAPPING bServerData_exp;

	public CT_CMedal(int id)
		: base(id)
	{
		control = 1;
		bServerData_Equal = new DATA_LONG_ARRAY(args);
		bServerData_Storage = new DATA_LONG_ARRAY(args);
		bServerData_Standby = new DATA_MIXED_MAPPING(args);
		bServerData_exp = new DATA_MIXED_MAPPING(args);
	}

	public override void MsgUpdate()
	{
		if (control > 0)
		{
			int[] value = bServerData_Equal.Value;
			// Slot 0 is skipped: a 4-element array gives C_WearMedal 3 and copies items 1 to 3
			// into NUM_WearMedal[0..2]. An empty array leaves the count at -1 and copies nothing.
			main.g_PlayerProp.C_WearMedal = value.Length - 1;
			int i;
			for (i = 0; i < main.g_PlayerProp.C_WearMedal; i++)
			{
				main.g_PlayerProp.NUM_WearMedal[i] = value[i + 1];
			}
			int[] value2 = bServerData_Storage.Value;
			// A null storage array leaves C_GetMedal unchanged and adds nothing, but NUM_GetMedal
			// is still sorted.
			if (!RuntimeServices.EqualityOperator(value2, null))
			{
				main.g_PlayerProp.C_GetMedal = value2.Length;
				for (i = 0; i < main.g_PlayerProp.C_GetMedal; i++)
				{
					// Items are appended to the existing player lists here and below, not put in
					// place of their contents.
					main.g_PlayerProp.NUM_GetMedal.Add(value2[i]);
				}
			}
			main.g_PlayerProp.NUM_GetMedal.Sort();
			MudDataMixedMapping value3 = bServerData_Standby.Value;
			main.g_PlayerProp.C_NotGetMedal = value3.GetCount();
			for (i = 0; i < main.g_PlayerProp.C_NotGetMedal; i++)
			{
				// Key i and the mapping read as an array at index i form one pair, kept aligned
				// across NUM_NotGetMedal and VALUE_NotGetMedal.
				main.g_PlayerProp.NUM_NotGetMedal.Add(value3.GetKey_INT(i));
				main.g_PlayerProp.VALUE_NotGetMedal.Add(((MudDataMixedArray)value3).GetItem_INT(i));
			}
			UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("wear count is :", main.g_PlayerProp.C_WearMedal), "  get count is :"), main.g_PlayerProp.C_GetMedal), "  not get count is :"), main.g_PlayerProp.C_NotGetMedal));
			MudDataMixedMapping value4 = bServerData_exp.Value;
			for (i = 0; i < value4.GetCount(); i++)
			{
				medalexp medalexp2 = new medalexp();
				medalexp2.medal = value4.GetKey_INT(i);
				medalexp2.exp = ((MudDataMixedArray)value4).GetItem_INT(i);
				main.g_PlayerProp.EXP_Medal.Add(medalexp2);
			}
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("exp count is :", value4.GetCount()));
		}
		control--;
	}
}
