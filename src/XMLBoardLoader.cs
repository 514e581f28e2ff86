/*
 * Downloads and reads announcement XML. LoadXMLAnnounce asks the resource manager to fetch a path,
 * and the OnLoadEnd callback parses the returned text into m_Doc. XMLParseDaily and XMLParseBoard
 * then read the same document, so they see data only after that callback has run. Both pair the
 * contex elements with their time and title attributes by index.
 */
using System;
using UnityEngine;
using System.Xml;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class XMLBoardLoader {

    public string m_LoadPath;

    public XmlDocument m_Doc;

    public XMLBoardLoader()
    {
        // Default source path; LoadXMLAnnounce takes its path as an argument and does not read
        // this field.
        m_LoadPath = "http://203.0.113.4/bass_announce/announce_daily.xml";
        m_Doc = new XmlDocument();
        m_Doc.XmlResolver = null;
    }

    public virtual void LoadXMLAnnounce(string path)
    {
        // Loading is asynchronous through the resource manager, which hands the result to
        // OnLoadEnd.
        main.g_ResourcesMgr.LoadXMLAnnounce(path, new OnLoadResEnd_(OnLoadEnd));
    }

    public virtual void OnLoadEnd(object Obj)
    {
        string Data = (string)((Obj is string) ? Obj : RuntimeServices.Coerce(Obj, typeof(string)));
        // Replaces the whole document, so each load discards the previous announcements.
        m_Doc.LoadXml(Data);
    }
    public virtual void Save(string filename)
    {
        m_Doc.Save(filename);
    }

    public virtual string XMLParseNode(XmlNode node)
    {
        return node.InnerText;
    }

    /// <summary>
    /// Looks for the contex element whose time attribute equals start-end; for example, "10" and
    /// "18" match time="10-18". It returns that element's text, or null when nothing matches or
    /// nothing is loaded. The first match wins.
    /// </summary>
    public virtual string XMLParseDaily(string start, string end)
    {
        String result = null;
        if (!RuntimeServices.EqualityOperator(m_Doc, null))
        {
            String pattern = RuntimeServices.op_Addition(RuntimeServices.op_Addition(start, "-"), end);
            XmlElement RootNode = m_Doc.DocumentElement;

            if (RuntimeServices.EqualityOperator(RootNode, null))
            {
                return result;
            }

            // This pairing relies on every contex element having a time attribute, so that index i
            // in both lists refers to the same element.
            XmlNodeList TimeList = RootNode.SelectNodes("/root/contex/@time");
            XmlNodeList ContexList = RootNode.SelectNodes("/root/contex");

            for (int i = 0; i < TimeList.Count; ++i)
            {
                XmlNode Node = TimeList[i] as XmlNode;
                if (pattern == Node.Value)
                {
                    result = (ContexList[i] as XmlNode).InnerText;
                    break;
                }
            }
        }
        return result;
    }

    public virtual UnityScript.Lang.Array XMLParseBoard()
    {
        UnityScript.Lang.Array result = new UnityScript.Lang.Array();
        Section temp = null;
        XmlNode BNode = null;

        XmlElement RootNode = m_Doc.DocumentElement;

        if (RuntimeServices.EqualityOperator(RootNode, null))
        {
            // Before any load, the document has no root element, and the caller gets null rather
            // than an empty array.
            return null;    
        }

        XmlNodeList TitleList = RootNode.SelectNodes("/root/contex/@title");
        XmlNodeList TimeList = RootNode.SelectNodes("/root/contex/@time");
        XmlNodeList ContexList = RootNode.SelectNodes("/root/contex");

        // Each contex element becomes one Section with its title, time and text. The count follows
        // the title attributes, so each contex element is expected to carry both title and time.
        for (int i = 0; i < TitleList.Count; ++i)
        {
            temp = new Section();

            BNode = TitleList[i] as XmlNode;
            temp.m_BoardName = BNode.Value;

            BNode = TimeList[i] as XmlNode;
            temp.m_BoardTime = BNode.Value;

            BNode = ContexList[i] as XmlNode;
            temp.m_BoardText = BNode.InnerText;

            result.Add(temp);
        }

        return RuntimeServices.EqualityOperator(result, null) ? null : result;
    }
}
