/*
 * Holds a type, a name, and visibility and sort flags as a serializable record.
 */
using System;

[Serializable]
public class cSaveForm
{
	public Type m_Type;
	public string m_Name = string.Empty;
	public bool m_bVisible;
	public bool m_bSortFlag;
}
