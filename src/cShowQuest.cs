/*
 * Serializable record of a quest's ID, type and display mode.
 */
using System;

[System.Serializable]
public class cShowQuest 
{
	public int m_iID;
	public int m_iType;//0:副本任务,1:玩法任务
	public int m_iShow;//0:屏幕中间闪现,1:屏幕左下角弹出提个
}
