/*
 * Pairs two ints, both starting at -1, with a panel that gets its own GUIStyle; both copy methods
 * move the ints across and pass the panel copy to cGUIPanel.CopyTo.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BubbleNode
{
	public int m_iTag;

	public int m_iValue;

	public cGUIPanel m_Panel;

	public BubbleNode()
	{
		m_iTag = -1;
		m_iValue = -1;
		m_Panel = new cGUIPanel();
		m_Panel.m_GUIStyle = new GUIStyle();
	}

	public virtual void CopyFrom(BubbleNode Src)
	{
		m_iTag = Src.m_iTag;
		m_iValue = Src.m_iValue;
		Src.m_Panel.CopyTo(m_Panel);
	}

	public virtual void CopyTo(BubbleNode Des)
	{
		Des.m_iTag = m_iTag;
		Des.m_iValue = m_iValue;
		m_Panel.CopyTo(Des.m_Panel);
	}
}
