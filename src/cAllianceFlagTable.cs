/*
 * Loads a flag lookup table once and answers queries about it. Read builds the shared s_Singlet
 * from the global string table, and every public getter calls Read first, so the table is filled
 * on first use and reused after that. Each row holds a file name, a type code and an index. Type
 * "1" rows are flag patterns, "2" flag colors and "3" logo colors. The getters filter by type and
 * translate between file names and indexes.
 */
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class cAllianceFlagTable
{
	[System.NonSerialized]
	public static cAllianceFlagTable s_Singlet = null;
    /// <summary>
    /// Each entry is a three-element array read from the string table: [0] file name, [1] type
    /// code, [2] index string.
    /// </summary>
    public List<string[]> lFlagList;

    public cAllianceFlagTable()
	{
		lFlagList = new List<string[]>();
	}

	public static void Read()
	{
		// The table is built only while none exists yet, so later calls cost a single comparison.
		if(RuntimeServices.EqualityOperator(s_Singlet, null))
		{
			s_Singlet = new cAllianceFlagTable();
			// Ids are scanned in three consecutive runs, and run counts which run is active.
			int index = 13601001;
			int run = 1;
			while(true)
			{
				string @string = main.g_StringTable.GetString(index.ToString(), "flag_filename");
				// The table's "Null" text ends the current run. Runs 1 and 2 jump to the next
				// start id, and the third miss stops the loop. For example, if rows exist for
				// 13601001 to 13601004, the miss at 13601005 moves index to 13602001. A run whose
				// first id is missing adds no rows.
				if (@string == "Null")
				{
					if (run==3)break;
					if (run==1) index = 13602001;
					else if (run ==2) index = 13603001;
					run++;
				}
				else
				{
					string[] temp = new string[3];
					temp[0] = @string;
					@string = main.g_StringTable.GetString(index.ToString(), "flag_type");
					temp[1] = @string;
					@string = main.g_StringTable.GetString(index.ToString(), "flag_index");
					temp[2] = @string;
					cAllianceFlagTable.s_Singlet.lFlagList.Add(temp);
					index++;
				}
			}
		}
	}

	public static List<string> GetAllFlagPattern()
	{
		Read ();
		List<string> temp = new List<string>();
		// Matching names are collected in the order the rows were read.
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{	
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "1")
				temp.Add(cAllianceFlagTable.s_Singlet.lFlagList[i][0]);
		}
		return temp;
	}

	public static List<string> GetAllFlagColor()
	{
		Read ();
		List<string> temp = new List<string>();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{	
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "2")
				temp.Add(cAllianceFlagTable.s_Singlet.lFlagList[i][0]);
		}
		return temp;
	}
	public static List<string> GetAllLogoColor()
	{
		Read ();
		List<string> temp = new List<string>();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{	
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "3")
				temp.Add(cAllianceFlagTable.s_Singlet.lFlagList[i][0]);
		}
		return temp;
	}
	
	/// <summary>
	/// Returns the first row whose index and type both match, or an empty string when none does.
	/// The two lookups below follow the same shape for types "2" and "3".
	/// </summary>
	public static string GetFlagPatternByIndex(string szStr)
	{
		Read ();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][2] == szStr && cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "1")
			{
				return cAllianceFlagTable.s_Singlet.lFlagList[i][0];
			}
		}
		return string.Empty;
	}
	
	public static string GetFlagColorByIndex(string szStr)
	{
		Read ();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][2] == szStr && cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "2")
				return cAllianceFlagTable.s_Singlet.lFlagList[i][0];
		}
		return string.Empty;
	}
	public static string GetLogoColorByIndex(string szStr)
	{
		Read ();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][2] == szStr && cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "3")
				return cAllianceFlagTable.s_Singlet.lFlagList[i][0];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Matches on the file name alone and does not check the type column, so it returns the index
	/// of the first row of any type with that name.
	/// </summary>
	public static string GetIndexOfFlagPattern(string szStr)
	{
		Read ();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][0] == szStr)
				return cAllianceFlagTable.s_Singlet.lFlagList[i][2];
		}
		return string.Empty;
	}
	
	public static string GetndexOfFlagColor(string szStr)
	{
		Read ();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][0] == szStr && cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "2")
				return cAllianceFlagTable.s_Singlet.lFlagList[i][2];
		}
		return string.Empty;
	}
	public static string GetndexOfLogoColor(string szStr)
	{
		Read ();
		for (int i=0;i<cAllianceFlagTable.s_Singlet.lFlagList.Count;i++)
		{
			if(cAllianceFlagTable.s_Singlet.lFlagList[i][0] == szStr && cAllianceFlagTable.s_Singlet.lFlagList[i][1] == "3")
				return cAllianceFlagTable.s_Singlet.lFlagList[i][2];
		}
		return string.Empty;
	}
	
}
