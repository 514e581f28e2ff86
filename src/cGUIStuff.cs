/*
 * Pairs a texture with an integer type tag. The texture is set directly or loaded from Resources
 * by path, and is drawn at its native pixel size.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cGUIStuff
{
    public int m_iType;

    public Texture2D m_Texture;

    public cGUIStuff()
    {
        m_iType = 0;
    }

    public cGUIStuff(int iType)
    {
        m_iType = iType;
    }

    public virtual Texture2D GetIcon()
    {
        return m_Texture;
    }

    public virtual void SetIcon(Texture2D texture)
    {
        m_Texture = texture;
    }

    public virtual void SetIcon(string filename)
    {
        // A missing or non-texture asset leaves m_Texture null, so Draw then does nothing.
        m_Texture = Resources.Load(filename, typeof(Texture2D)) as Texture2D;
    }

    public virtual void Draw(int ix, int iy)
    {
        if (m_Texture)
        {
            // The rect uses the texture's own width and height, so there is no scaling.
            Graphics.DrawTexture(new Rect(ix, iy, m_Texture.width,m_Texture.height), m_Texture);
        }        
    }
}
