/*
 * Wraps an XmlDocument for GUI layouts. It loads a layout either from a file path or from a
 * Resources text asset, and hands out GUIXMLNode wrappers that share the same document. It also
 * offers creating new nodes, adding an XML declaration and saving, for building a layout and
 * writing it out.
 */
using System;
using UnityEngine;
using System.Xml;
using System.IO;

[System.Serializable]
public class GUIXMLDoc
{
    protected XmlDocument m_Doc;

    public GUIXMLDoc()
    {
        m_Doc = new XmlDocument();
        // With no resolver, any external entities or DTDs the XML refers to are not fetched.
        m_Doc.XmlResolver = null;
    }

    public virtual void New()
    {
        // Appends the declaration to whatever the document already holds, so it belongs on an
        // empty document.
        m_Doc.AppendChild(m_Doc.CreateXmlDeclaration("1.0", "UTF-8", string.Empty));
    }

    public virtual bool Load(string filename)
    {
        int Result;
        // A missing file returns false, and the previous contents of the document stay in place.
        if (!File.Exists(filename))
        {
            Result = 0;
        }
        else
        {
            m_Doc.Load(filename);
            Result = 1;
        }
        return Result != 0;
    }

    public virtual bool LoadResource(string filename)
    {
        // Resources paths carry no extension, and a missing asset gives null.
        TextAsset ta = (TextAsset)Resources.Load(filename, typeof(TextAsset));

        int Result;

        if (null == ta)
        {
            Result = 0;
        }
        else
        {
            string strXmlFile = null;
            // A leading UTF-8 byte-order mark is skipped by decoding from the fourth byte, so the
            // parser receives text that starts at the XML itself.
            if (ta.bytes[0] == 0xEF && ta.bytes[1] == 0xBB && ta.bytes[2] == 0xBF)
                strXmlFile = System.Text.Encoding.UTF8.GetString(ta.bytes, 3, ta.bytes.Length - 3);
            else
                strXmlFile = ta.text;
            m_Doc.LoadXml(strXmlFile);
            Result = 1;
        }
        return Result != 0;
    }

    public virtual void Save(string filename)
    {
        m_Doc.Save(filename);
    }

    public virtual GUIXMLNode CreateNode(string ClassName)
    {
        return new GUIXMLNode(ClassName, m_Doc);
    }

    public virtual GUIXMLNode GetRoot()
    {
        // The last top-level node is used as the root, which skips a leading XML declaration.
        return new GUIXMLNode(m_Doc.LastChild, m_Doc);
    }

}
