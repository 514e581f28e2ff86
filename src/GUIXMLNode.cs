/*
 * Thin wrapper over one XmlNode and its owning document. It reads attributes with fixed defaults
 * when they are absent, walks children by index, and builds nodes for writing. GUILoader uses the
 * getters and the child access to read layouts. The write half creates elements and attributes in
 * the same document and appends them.
 */
using System;
using UnityEngine;
using System.Xml;

[System.Serializable]
public class GUIXMLNode
{
	protected System.Xml.XmlDocument m_Doc;

	protected System.Xml.XmlNode m_Node;

	public GUIXMLNode (System.Xml.XmlNode node, System.Xml.XmlDocument doc)
	{
		this.m_Node = node;
		this.m_Doc = doc;
	}

	public GUIXMLNode (string ClassName, System.Xml.XmlDocument doc)
	{
		this.m_Doc = doc;
		// The element is created detached and has no parent until AddToDoc or AddToNode attaches
		// it.
		this.m_Node = this.m_Doc.CreateNode (System.Xml.XmlNodeType.Element, ClassName, string.Empty);
	}

	public virtual void SetProperty (string Type, string Value)
	{
		System.Xml.XmlAttribute attr = this.m_Doc.CreateAttribute (Type);
		attr.Value = Value;
		// The attribute is appended; an existing attribute of the same name is replaced.
		this.m_Node.Attributes.Append (attr);
	}

	public virtual string GetString (string Type)
	{
		System.Xml.XmlNode attr = null;
		if (this.m_Node.Attributes != null) {
			attr = this.m_Node.Attributes.GetNamedItem (Type);
		}
		// A missing attribute or an empty value both give an empty string, never null.
		return (attr != null) ? ((!string.IsNullOrEmpty (attr.Value)) ? attr.Value : string.Empty) : string.Empty;
	}

	public virtual int GetInt (string Type)
	{
		System.Xml.XmlNode attr = null;
		if (this.m_Node.Attributes != null) {
			attr = this.m_Node.Attributes.GetNamedItem (Type);
		}
		// A missing attribute gives 0; a present but non-numeric value throws.
		return (attr != null) ? Convert.ToInt32 (attr.Value) : 0;
	}

	public virtual float GetFloat (string Type)
	{
		System.Xml.XmlNode attr = null;
		if (this.m_Node.Attributes != null) {
			attr = this.m_Node.Attributes.GetNamedItem (Type);
		}
		// Parsed with the invariant culture, so "1.5" reads the same on every device.
		return (attr != null) ? Convert.ToSingle (attr.Value, System.Globalization.CultureInfo.InvariantCulture) : 0;
	}

	public virtual bool GetBoolean (string Type)
	{
		System.Xml.XmlNode attr = null;
		if (this.m_Node.Attributes != null) {
			attr = this.m_Node.Attributes.GetNamedItem (Type);
		}
		// A missing attribute gives true, so flags such as Visible are on unless stated otherwise.
		return (attr != null) ? Convert.ToBoolean (attr.Value) : true;
	}

	public virtual string GetName ()
	{
		return this.m_Node.Name;
	}

	public virtual void AddToDoc ()
	{
		this.m_Doc.AppendChild (this.m_Node);
	}

	public virtual void AddToNode (GUIXMLNode node)
	{
		node.m_Node.AppendChild (this.m_Node);
	}

	public virtual int ChildCount ()
	{
		// ChildNodes counts every child node kind, such as comments, not only elements.
		return (!this.m_Node.HasChildNodes) ? 0 : this.m_Node.ChildNodes.Count;
	}

	public virtual GUIXMLNode ChildOf (int index)
	{
		// An out-of-range index gives null rather than throwing; a negative index is not guarded.
		return (this.m_Node.HasChildNodes && index < this.m_Node.ChildNodes.Count) ? new GUIXMLNode (this.m_Node.ChildNodes [index], this.m_Doc) : null;
	}
}
