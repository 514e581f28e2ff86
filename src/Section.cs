/*
 * Three serializable text fields for a board entry, each starting empty.
 */
using System;using UnityEngine;
[Serializable]
public class Section
{
	public string m_BoardName=string.Empty;
	public string m_BoardTime=string.Empty;
	public string m_BoardText=string.Empty;
}
