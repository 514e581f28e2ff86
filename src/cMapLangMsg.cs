/*
 * Fetches a string-table message keyed by prefix plus padded index, or a fixed error string if the
 * table or message is absent.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cMapLangMsg
{
	[NonSerialized]
	private static string ms_FailedMsg = "cCityKOGD Error";
	
	public static string GetString( string inPrefix, int inIndex )
	{
		if(null == main.g_StringTable) return ms_FailedMsg;
		
		// E.g. index 5 becomes "0005"; 12345 stays "12345".
		string iGetKeyMsg = inPrefix + inIndex.ToString("000#");
		string iGetString = main.g_StringTable.GetMessage( iGetKeyMsg );
		return (null != iGetString) ? iGetString : ms_FailedMsg;
	}
}
