/*
 * Keeps a fixed-size table of string keys by index; subclasses fill slots in their constructors,
 * out-of-range reads give an empty string and out-of-range writes return false.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKeyBase
{
	private string[] m_pList;
	private int m_iSize;
	private string m_FailedKey = "FailedKey";
	
	public cMapKOGDKeyBase( int inSize )
	{
		// Sizes of zero or less become 1, e.g. -3 gives one slot.
		m_iSize = inSize <= 0 ? 1 : inSize;
		m_pList = new string[m_iSize];
		
		for( int i=0; i<m_iSize; ++i ) m_pList[i] = string.Empty;
	}
	
	public virtual bool CheckIndex( int inIndex )
	{
		return inIndex >= 0 && inIndex < m_iSize;
	}
	public virtual bool SetKey( int inIndex, string inKey )
	{
		if( !CheckIndex( inIndex ) ) return false;
		m_pList[inIndex] = inKey;
		return true;
	}
	public virtual string GetKey( int inIndex )
	{
		return CheckIndex( inIndex ) ? m_pList[inIndex] : string.Empty;
	}
	public virtual string GetKey_ModelID()
	{
		return m_FailedKey;
	}
}
