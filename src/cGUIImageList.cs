/*
 * Keeps an ordered collection of textures loaded from the interface texture folder. AddFormGameUI
 * passes the full path to the resource manager, LoadEnd appends each texture it delivers, and Get,
 * GetArray and Count read the collection back.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cGUIImageList
{
    protected UnityScript.Lang.Array m_List;

    public cGUIImageList()
    {
        m_List = new UnityScript.Lang.Array();
    }

    public virtual void AddFormGameUI(string name)
    {
        AddFormGameUIWWW(name);
    }

    public virtual void AddFormGameUIWWW(string name)
    {
        string path = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", name);
        main.g_ResourcesMgr.LoadIcon(path, LoadEnd);
    }

    /// <summary>
    /// Null results and textures named "loading" are skipped, so only delivered textures are
    /// counted or returned.
    /// </summary>
    public virtual void LoadEnd(object obj)
    {
        if (RuntimeServices.EqualityOperator(obj, null)) return;
        Texture2D texture = obj as Texture2D;
        string name = texture.name;
        if (name != "loading") m_List.Add(texture);
    }

    public virtual Texture2D Get(int index)
    {
        // Out-of-range indexes return null instead of throwing.
        return (index >= 0 && index < m_List.length) ? m_List[index] as Texture2D : null;
    }

    public virtual Texture2D[] GetArray()
    {
        if (m_List.length > 0)
        {
            return m_List.ToBuiltin(typeof(Texture2D)) as Texture2D[];
        }
        return null;
    }

    public virtual int Count()
    {
        return m_List.Count;
    }

    public virtual void AllClear()
    {
        m_List.Clear();
    }
}
