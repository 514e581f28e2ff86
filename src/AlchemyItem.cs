/*
 * Serializable holder of four public integer fields with no behavior.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class AlchemyItem : object {
	public int m_Level;
	
	public int m_Prog;
	
	public int m_Cry;
	
	public int m_Num;
}
