/*
 * Queues resource-load tasks and runs one per DoTaskOne call. In the inner mode it loads through
 * Resources and passes each result, with its type, to the task's callback.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class cMapResManagerBase
{
	[Serializable]
	public class cTask
	{
		public Type ObjType;

		public string File;

		public string Path;

		public cMapResCallbackBase pCallback;

		public cTask()
		{
			File = string.Empty;
			Path = string.Empty;
			ObjType = typeof(object);
			pCallback = null;
		}
	}

	[Serializable]
	public enum e
	{
		LMODE_INNER = 1,
		LMODE_OUTER
	}

	private UnityScript.Lang.Array m_pTaskList;

	private int m_iLoadingMode;

	public cMapResManagerBase()
	{
		m_pTaskList = new UnityScript.Lang.Array();
		m_iLoadingMode = 1;
	}

	public virtual void SetLoadingMode(int inMode)
	{
		m_iLoadingMode = inMode;
	}

	protected virtual void AddTask(Type inType, string inFile, string inPath, cMapResCallbackBase inCallback)
	{
		cTask task = new cTask();
		task.ObjType = inType;
		task.File = inFile;
		task.Path = inPath;
		task.pCallback = inCallback;
		m_pTaskList.Push(task);
	}

	public virtual int GetTaskCount()
	{
		return m_pTaskList.length;
	}

	public virtual bool DoTaskOne()
	{
		if (m_pTaskList.length < 1)
		{
			return false;
		}
		object loaded = null;
		// Pop takes the most recently added task, so tasks run newest first.
		cTask task = m_pTaskList.Pop() as cTask;
		if (null == task)
		{
			return false;
		}
		int mode = m_iLoadingMode;
		// Only mode 1 (LMODE_INNER) loads; other modes return false after the task has been
		// popped.
		switch (mode)
		{
		case 1:
			// Path and file are joined directly, so the path needs its own trailing separator, and
			// a missing resource reaches the callback as null.
			loaded = Resources.Load(task.Path + task.File, task.ObjType);
			if (null != task.pCallback)
			{
				task.pCallback.OnLoaded(task.ObjType, loaded);
			}
			break;
		default:
			return false;
		}
		return true;
	}
}
