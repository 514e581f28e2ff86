/*
 * Loads region-flag rows once from the string table into a single static instance and answers
 * lookups over them. Each row is an array of value, type and index. The getters for patterns, flag
 * colours and logo colours keep only rows of type "1", "2" and "3" respectively. Every public
 * method calls Read first, so the table loads on first use and is never reloaded afterwards.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Text;

[System.Serializable()]
public class cRegionFlagTable
{
	public List<string[]> lFlagList = new List<string[]>();

	[System.NonSerialized()]
	public static cRegionFlagTable s_Singlet;
	
	public static  void  Read()
	{
		if (RuntimeServices.EqualityOperator(s_Singlet, null))
		{
			s_Singlet = new cRegionFlagTable();
			// Reads three blocks of keys, each starting at a fixed base and going up by one. limit
			// counts which block is being read.
			int iIndex = 13601001;
			int limit = 1;
			while (true)
			{
				string szValue;
				szValue = main.g_StringTable.GetString(iIndex.ToString(), "flag_filename"); 

				// A missing key ends the current block, so rows after a gap in the keys are never
				// read. The end of the third block ends loading.
				if (szValue == "Null")
				{
					if (limit == 3)
					{
						return ;
					}
					if (limit == 1)
					{
						iIndex = 13602001;
					}
					else if (limit == 2)
					{
						iIndex = 13603001;
					}
					limit += 1;
				}
				else
				{			
					string[] pList;
					pList = new string[3];
					pList[0] = szValue;
					szValue = main.g_StringTable.GetString(iIndex.ToString(), "flag_type");
					pList[1] = szValue;
					if (szValue == "1")
					{
						// Pattern rows have 2000 added to their numeric value, so a stored "5"
						// becomes "2005". The lookups below return the offset value.
						int colorvalue = UnityBuiltins.parseInt(pList[0]) + 2000;
						pList[0] = colorvalue.ToString();
					}
					szValue = main.g_StringTable.GetString(iIndex.ToString(), "flag_index");
					pList[2] = szValue;
					s_Singlet.lFlagList.Add(pList);
					iIndex += 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Values come back in table order, block by block; an empty list means no rows of that type
	/// were loaded.
	/// </summary>
	public static  List<string> GetAllFlagPattern()
	{
		Read();
		List<string> list =  new List<string>();
		int length = s_Singlet.lFlagList.Count;
		for (int i=0; i<length; i++)
		{
			if (s_Singlet.lFlagList[i][1] == "1")
			{
				list.Add(s_Singlet.lFlagList[i][0]);
			}
		}
		return  list;
	}
	
	public static  List<string> GetAllFlagColor()
	{
		Read();
		List<string> list =  new List<string>();
		int length = s_Singlet.lFlagList.Count;
		for (int i=0; i<length; i++)
		{
			if (s_Singlet.lFlagList[i][1] == "2")
			{
				list.Add(s_Singlet.lFlagList[i][0]);
			}
		}
		return  list;
	}
	public static  List<string> GetAllLogoColor()
	{
		Read();
		List<string> list =  new List<string>();
		int length = s_Singlet.lFlagList.Count;
		for (int i=0; i<length; i++)
		{
			if (s_Singlet.lFlagList[i][1] == "3")
			{
				list.Add(s_Singlet.lFlagList[i][0]);
			}
		}
		return  list;
	}

	/// <summary>
	/// Returns the value of the first row whose index and type both match, or an empty string if
	/// none does; the next two lookups work the same way for types "2" and "3".
	/// </summary>
	public static  string GetFlagPatternByIndex(string szStr)
	{
		Read();
		int limit = s_Singlet.lFlagList.Count - 1;
		for (int i=0; i<=limit; i++)
		{
			if (s_Singlet.lFlagList[i][2] == szStr)
			{
				if (s_Singlet.lFlagList[i][1] == "1")
				{
					return s_Singlet.lFlagList[i][0];
				}
			}
		}

		return string.Empty;
	}

	public static  string GetFlagColorByIndex(string szStr)
	{
		Read();
		int limit = s_Singlet.lFlagList.Count - 1;
		for (int i=0; i<=limit; i++)
		{
			if (s_Singlet.lFlagList[i][2] == szStr)
			{
				if (s_Singlet.lFlagList[i][1] == "2")
				{
					return s_Singlet.lFlagList[i][0];
				}
				
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Looks up type "3" rows; StoCFlag passes the result to SetColor, which stores it as the logo
	/// colour.
	/// </summary>
	public static  string GetColorByIndex(string szStr)
	{
		Read();
		int limit = s_Singlet.lFlagList.Count - 1;
		for (int i=0; i<=limit; i++)
		{
			if (s_Singlet.lFlagList[i][2] == szStr)
			{
				if (s_Singlet.lFlagList[i][1] == "3")
				{
					return s_Singlet.lFlagList[i][0];
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Reverse lookups return the index of the first row with the value. The colour lookups take
	/// only rows of their own type; the pattern lookup needs none, as the pattern rows come first.
	/// </summary>
	public static  string GetIndexOfFlagPattern(string szStr)
	{
		Read();
		int limit = s_Singlet.lFlagList.Count - 1;
		for (int i=0; i<=limit; i++)
		{
			if (s_Singlet.lFlagList[i][0] == szStr)
			{
				return s_Singlet.lFlagList[i][2];
			}
		}
		return string.Empty;
	}

	public static  string GetndexOfFlagColor(string szStr)
	{

		Read();
		int limit = s_Singlet.lFlagList.Count - 1;
		for (int i=0; i<=limit; i++)
		{
			// The strings must match exactly; the index is returned as stored text, not parsed.
			if (s_Singlet.lFlagList[i][0] == szStr && s_Singlet.lFlagList[i][1] == "2")
			{
				return s_Singlet.lFlagList[i][2];
			}
		}
		return string.Empty;
	}

	public static  string GetndexOfLogoColor(string szStr)
	{

		Read();
		int limit = s_Singlet.lFlagList.Count - 1;
		for (int i=0; i<=limit; i++)
		{
			// Matching on type as well makes a name used for both a flag colour and a logo colour
			// give the logo row's index.
			if (s_Singlet.lFlagList[i][0] == szStr && s_Singlet.lFlagList[i][1] == "3")
			{
				return s_Singlet.lFlagList[i][2];
			}
		}
		return string.Empty;
	}

}
