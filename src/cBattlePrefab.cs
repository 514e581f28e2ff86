/*
 * Wraps one model that is loaded asynchronously through the resource manager. The constructor
 * starts the load; OnLoadEnd then clones the loaded asset, records its local position, rotation
 * and scale, marks it ready and calls the caller's callback. Animation, attach and lookup calls do
 * nothing until the model is ready. Prefabs can be nested under a named bone of another prefab,
 * which keeps the child in its list so that Destroy tears down the whole tree, children first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
public delegate void cBattlePrefabLoadCallBack(cBattlePrefab obj);
[System.Serializable]
public class cBattlePrefab : object
{
	private GameObject m_obj;
	private bool m_bReady;
	public Vector3 m_v3SourcePos;
	public Quaternion m_v3SourceRotate;
	public Vector3 m_v3SourceScale;
	public string m_szResPath;
	public cBattlePrefabLoadCallBack m_fLoadEndCallBack;
	private ArrayList m_aChildList;
	public cBattlePrefab(string szResoursePath, cBattlePrefabLoadCallBack CallBackWhenLoaded)
	{
		m_aChildList = new ArrayList();
		m_bReady = false;
		m_szResPath = szResoursePath;
		m_fLoadEndCallBack = CallBackWhenLoaded;
		main.g_ResourcesMgr.LoadModel(szResoursePath, typeof( GameObject), OnLoadEnd);
	}
	public virtual void OnLoadEnd(object obj)
	{
		// Destroy clears the child list, so a load that ends after Destroy is dropped.
		if (m_aChildList == null)
		{
			return;
		}
		// A missing asset is reported to the log and to the chat form, then replaced by a fixed
		// asset. Paths containing "Mob" get a fixed mob model and all others a fixed effect, so
		// callers still receive an object.
		if (!RuntimeServices.ToBool(obj))
		{
			Debug.Log(RuntimeServices.op_Addition("檔案不存在!! ", m_szResPath));
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormChat));
			if (form != null)
			{
				form.Show();
				(form as cFormChat).AddTextToInfo(RuntimeServices.op_Addition("檔案不存在!! ", m_szResPath));
			}
			if (m_szResPath.IndexOf("Mob") >= 0)
			{
				obj = Resources.Load("BattleScene/Mob/90601101");
			}
			else
			{
				obj = Resources.Load("BattleScene/Effect/missing");
			}
		}
		m_obj = UnityEngine.Object.Instantiate((UnityEngine.Object )(obj as GameObject)) as GameObject;
		// The loaded local pose is kept so AddChild can restore it after reparenting, and effects
		// can add it as an offset.
		m_v3SourcePos = m_obj.transform.localPosition;
		m_v3SourceRotate = m_obj.transform.localRotation;
		m_v3SourceScale = m_obj.transform.localScale;
		 m_obj.name = m_szResPath;
		m_bReady = true;
		if (m_fLoadEndCallBack != null)
		{
			m_fLoadEndCallBack(this);
		}
	}
	public virtual bool IsReady()
	{
		return m_bReady;
	}
	public virtual Vector3 GetSourcePos()
	{
		return m_v3SourcePos;
	}
	public virtual Quaternion GetSourceRot()
	{
		return m_v3SourceRotate;
	}
	public virtual Vector3 GetSourceScale()
	{
		return m_v3SourceScale;
	}
	public virtual int GetChildCount()
	{
		return m_aChildList.Count;
	}
	public virtual void Destroy()
	{
		if (m_aChildList != null)
		{
			int iCount = m_aChildList.Count;
			// Children are destroyed from last to first before the model itself.
			for (int i = (iCount - 1); i >= 0; i--)
			{
				(m_aChildList[i] as cBattlePrefab).Destroy();
				m_aChildList.RemoveAt(i);
			}
			m_aChildList = null;
		}
		if (m_obj)
		{
			GameObject.Destroy(m_obj);
			m_obj = null;
		}
	}
	public virtual void PlayAnimation(string szAnimationName)
	{
		if (!IsReady())
		{
			return;
		}
		m_obj.animation.CrossFade(szAnimationName);
	}
	public virtual void PlayAnimation(string szAnimation, float fSpeed)
	{
		if (!IsReady())
		{
			return;
		}
		if (m_obj.animation.IsPlaying(szAnimation))
		{
			m_obj.animation.Stop();
		}
		m_obj.animation.CrossFade(szAnimation);
		// The speed is set on every animation state of the model, not only on the clip just
		// started.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(m_obj.animation);
		while (enumerator.MoveNext())
		{
			object value = enumerator.Current;
			(value as AnimationState).speed = fSpeed;
			UnityRuntimeServices.Update(enumerator, value);
		}
	}
	public virtual void SetAnimationState(WrapMode state)
	{
		if (!IsReady())
		{
			return;
		}
		m_obj.animation.wrapMode = state;
	}
	public virtual GameObject GetObject()
	{
		return m_obj;
	}
	public virtual void SetParent(cBattlePrefab objParent, string szParentTransformPath)
	{
		if (!IsReady())
		{
			return;
		}
		// SetParent checks that this child is loaded; AddChild then checks that the parent is
		// loaded.
		objParent.AddChild(this, szParentTransformPath);
	}
	public virtual void AddChild(cBattlePrefab objChild, string szTransformPath)
	{
		if (!IsReady())
		{
			return;
		}
		// An unknown bone path attaches the child to the model's root instead. The child's loaded
		// local pose is then reapplied relative to the new parent, and the child is recorded so
		// Destroy removes it with this prefab.
		Transform parentTransform = FindTransform(m_obj.transform, szTransformPath);
		if (!parentTransform)
		{
			parentTransform = m_obj.transform;
		}
		Transform childTransform = objChild.GetObject().transform;
		childTransform.parent = parentTransform;
		childTransform.localPosition = objChild.GetSourcePos();
		childTransform.localRotation = objChild.GetSourceRot();
		childTransform.localScale = objChild.GetSourceScale();
		m_aChildList.Add(objChild);
	}
	/// <summary>
	/// Removes only the first matching entry and returns whether one was found.
	/// </summary>
	public virtual bool RemoveChild(cBattlePrefab obj, bool bDestroy)
	{
		int iCount = m_aChildList.Count;
		for (int i = 0; i < iCount; i++)
		{
			if (RuntimeServices.EqualityOperator(m_aChildList[i], obj))
			{
				if (bDestroy)
				{
					obj.Destroy();
				}
				m_aChildList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
	public virtual Transform FindTransform(Transform objTransform, string szTransformPath)
	{
		if (!IsReady())
		{
			return null;
		}
		// An empty path returns the given transform. Otherwise a direct Find is tried first, then
		// each child subtree depth first, so a bare bone name is found at any depth.
		if (szTransformPath.Length == 0)
		{
			return objTransform;
		}
		Transform ret = objTransform.Find(szTransformPath) as Transform;
		if (!ret)
		{
			int iCount = objTransform.GetChildCount();
			for (int i = 0; i < iCount; i++)
			{
				ret = FindTransform(objTransform.GetChild(i), szTransformPath);
				if (ret)
				{
					break;
				}
			}
		}
		return (!ret) ? null : ret;
	}
	public virtual Bounds GetLocalBound()
	{
		if (!IsReady())
		{
			Bounds bb = default(Bounds);
			return bb;
		}
		// Uses the model's own renderer, or else the first renderer among its children.
		Renderer r = m_obj.GetComponent(typeof( Renderer)) as Renderer;
		if (!r)
		{
			r = m_obj.GetComponentInChildren(typeof( Renderer)) as Renderer;
		}
		Transform t = r.gameObject.transform;
		Vector3 Size = r.bounds.max - r.bounds.min;
		// The size goes through the local-to-world matrix as a direction with w of 0, so
		// translation does not apply. The box has its floor at y = 0 and is centred in x and z.
		// Example: a size of (2, 3, 4) under an identity matrix gives min (-1, 0, -2) and max (1,
		// 3, 2).
		Size = ((Vector3)(t.localToWorldMatrix * (( Vector4)Size)));
		Vector3 zero = ((Vector3)(t.localToWorldMatrix * (( Vector4)Vector3.zero)));
		Size -= zero;
		Size.x = Size.x * ( 0.5f);
		Size.z = Size.z * ( 0.5f);
		Bounds Result = new Bounds();
		 Result.min = new Vector3( -Size.x,  0,  -Size.z);
		 Result.max = Size;
		return Result;
	}
}
