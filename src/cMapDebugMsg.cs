/*
 * Static helpers route a debug string to one of three sinks: Log ignores it, Chat appends it to
 * the chat form's info text, and GUIText replaces a GUIText's text once SetTextObj has supplied
 * one.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class cMapDebugMsg : object
{
	[NonSerialized]
	private static UnityEngine.GUIText ms_pTextObj;
	
	public cMapDebugMsg()
	{
	}
	public static void SetTextObj( UnityEngine.GUIText inText )
	{
		ms_pTextObj = inText;
	}
	
	static cMapDebugMsg()
	{
	}
	
	public static void Log( string inMsg )
	{
	}
	public static void Chat( string inMsg )
	{
		if( null == main.g_DesktopGame ) return ;
		cFormChat pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat)) as cFormChat;
		if( null == pForm ) return ;
		pForm.AddTextToInfo(inMsg);
	}
	
	public static void GUIText( string inMsg )
	{
		if( null == ms_pTextObj ) return ;
		ms_pTextObj.text = inMsg;
	}
};
