/*
 * Builds a GUI form from an XML layout. The constructor picks a layout file, checks that its root
 * is named eGUIForm, and hands the root to SetFormData for the form's own rect and style. It then
 * calls SetComponentData, which walks child nodes recursively. For each node it creates a
 * component, fills its common and type-specific fields, links it to its parent, recurses into its
 * children, and finally reports it to the form. Attribute strings are turned into Unity rects,
 * vectors, colours and offsets by the static String-to helpers. The style setters share one naming
 * scheme: a prefix joined to a fixed attribute suffix.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class GUILoader
{
    /// <summary>
    /// Doing all the work in the constructor means a form is fully populated, and then hidden, by
    /// the time `new GUILoader(form)` returns; the loader keeps no state of its own.
    /// </summary>
    public GUILoader(cGUIForm obj)
    {
        // A null form is only logged, so the caller gets back a loader that has done nothing.
        if (RuntimeServices.EqualityOperator(obj, null))
        {
            Debug.LogError("Loader Form is null!!");
        }
        else
        {
            GUIXMLDoc xdoc = new GUIXMLDoc();
            String FilePath = null;

            // Fallback folder that is used when the language-specific resource cannot be loaded;
            // it ends with a slash because it is joined to the UI name with nothing in between.
            String defver = "TWN/";
            String langver = string.Empty;
            
            // With no string table, langver stays empty, so the first lookup becomes "Interface/"
            // plus the UI name.
            if (main.g_StringTable != null)
            {
                langver = main.g_StringTable.GetLanguageStr();
            }
       
            // m_bPathFile selects a loose XML file on the device's storage instead of a file
            // packed into Resources.
            if (obj.m_bPathFile)
            {
                // For a UI name "Shop", the path is "/mnt/sdcard/interface/Shop.xml"; the return
                // value of Load is ignored, so a missing file shows up only as an empty document.
                FilePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition("/mnt/sdcard/interface/", obj.m_UIName),".xml");
                xdoc.Load(FilePath);
            }
            else
            {
                // Resources paths carry no extension, and the language string is inserted exactly
                // as returned, so it must carry its own trailing separator.
                FilePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Interface/", langver), obj.m_UIName);
                if (!xdoc.LoadResource(FilePath))
                {
                    // Only a failed language-specific load reaches this fallback; the result of
                    // the second attempt is not checked.
                    FilePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Interface/", defver), obj.m_UIName);
                    xdoc.LoadResource(FilePath);
                }                
            }

            // GetRoot wraps the document's last top-level node, which is the layout element when
            // the file holds a declaration followed by one element.
            GUIXMLNode rootNode = xdoc.GetRoot();
            if (rootNode != null)
            {
                // Any other root name is logged, and no components are created.
                if (rootNode.GetName() == "eGUIForm")
                {
                    // The form's rect and style are set before the components, so OnReady runs
                    // only after the whole tree exists.
                    SetFormData(obj, rootNode);
                    // The form is passed as both owner and parent, so top-level nodes are added
                    // through the parent branch into the form's own m_ChildList.
                    SetComponentData(obj, obj, rootNode);
                    obj.OnReady();
                }
                else
                {
                    Debug.LogError(RuntimeServices.op_Addition("Loader GUIForm not found root is ",rootNode.GetName()));
                }
            }
            else
            {
                Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Loader ",obj.m_UIName), " Form is null!!"));
            }

            // This runs on every non-null path, including failed loads, so a form always starts
            // hidden and must be shown explicitly.
            obj.m_bVisible = false;
        }
    }

    /// <summary>
    /// Reads Position as "x,y,w,h", applies the "Base"-prefixed style attributes, and sets the
    /// close button. A missing ShowClose attribute reads as true, because GetBoolean defaults to
    /// true.
    /// </summary>
    public virtual void SetFormData(cGUIForm form, GUIXMLNode node)
    {
        form.m_Rect = StringToRect(node.GetString("Position"));
        form.m_GUIStyle = new UnityEngine.GUIStyle();
        setXMLToStyle("Base", node, form.m_GUIStyle, form);
        form.SetShowCloseBtn(node.GetBoolean("ShowClose"));
    }

    /// <summary>
    /// Recursive depth-first builder. Each child node of parentNode becomes one component: it is
    /// created, configured, attached to parentComp's m_ChildList, and then given its own children.
    /// Only after that do its OnReady and the form's OnNewComponent run, so a form sees each
    /// component with its subtree already built.
    /// </summary>
    public virtual void SetComponentData(cGUIForm form, cGUIBase parentComp, GUIXMLNode parentNode)
    {
        for(int index = 0;index<parentNode.ChildCount();index++)
        {
            GUIXMLNode node = parentNode.ChildOf(index);
            cGUIBase obj = null;
            
            // The element name must match an EGUI_TYPE member exactly; any other name makes
            // Enum.Parse throw before the type chain is reached.
            EGUI_TYPE type = (EGUI_TYPE)Enum.Parse(typeof(EGUI_TYPE), node.GetName());
            EGUI_TYPE guitype = type;
            if (guitype == EGUI_TYPE.eGUIButton)
            {
                obj = new cGUIButton();
            }
            else if (guitype == EGUI_TYPE.eGUILabel)
            {
                obj = new cGUILabel();
            }
            else if (guitype == EGUI_TYPE.eGUILayout)
            {
                obj = new cGUILayout();
            }
            else if (guitype == EGUI_TYPE.eGUICheckBox)
            {
                obj = new cGUICheckBox();
            }
            else if (guitype == EGUI_TYPE.eGUIScrollPanel)
            {
                obj = new cGUIScrollPanel();
            }
            else if (guitype == EGUI_TYPE.eGUIEdit)
            {
                obj = new cGUIEdit();
                // Edit boxes and tab controls set the form's m_bHasInput flag; the other component
                // types leave it unchanged.
                form.m_bHasInput = true;
            }
            else if (guitype == EGUI_TYPE.eGUIComboGrid)
            {
                obj = new cGUIComboGrid();
            }
            else if (guitype == EGUI_TYPE.eGUIPanel)
            {
                obj = new cGUIPanel();
            }
            else if  (guitype == EGUI_TYPE.eGUIHeroPanel)
            {
                obj = new cGUIHeroList();
            }
            else if (guitype == EGUI_TYPE.eGUITabControl)
            {
                obj = new cGUITabControl();
                form.m_bHasInput = true;
            }
            else if (guitype == EGUI_TYPE.eGUISlider)
            {
                obj = new cGUISlider();
            }
            else if (guitype == EGUI_TYPE.eGUIProgressBar)
            {
                obj = new cGUIProgressBar();
            }
            else if (guitype == EGUI_TYPE.eGUIComboLabel)
            {
                obj = new cGUIComboLabel();
            }
            else if (guitype == EGUI_TYPE.eGUIPanelGrid)
            {
                obj = new cGUIPanelGrid();
            }
            else if (guitype == EGUI_TYPE.eGUICheckBoxIcon)
            {
                obj = new cGUICheckBoxIcon();
            }
            else if (guitype == EGUI_TYPE.eGUIHeroCard)
            {
                obj = new cGUIHeroCard();
            }
            else if (guitype == EGUI_TYPE.eGUIItemIcon)
            {
                obj = new cGUIItemIcon();
            }else{
                // Reached only for EGUI_TYPE values that are valid enum members but have no case
                // here; the warning is formatted from the form and the type name.
                Debug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition(form," got Unknow component type "),type));
            }

            //comp ID
            obj.m_ID = node.GetString("ID");

            //comp tag
            obj.m_iTag = node.GetInt("Tag");
            
            //comp visible
            obj.m_bVisible = node.GetBoolean("Visible");

            //comp ignore mouse
            obj.m_bIgnoreMouse = node.GetInt("IgnoreMouse");
            
            //comp position
            obj.m_Rect = StringToRect(node.GetString("Position"));
            
            //comp style
            obj.m_GUIStyle = new UnityEngine.GUIStyle();
            // Every component reads "Base"-prefixed attributes, such as BaseNormalTexture and
            // BaseFontSize, into a fresh style, so no style is shared between components.
            setXMLToStyle("Base", node, obj.m_GUIStyle, obj);

            //comp detail
            if (EGUI_TYPE.eGUITabControl == obj.m_iType)
            {
                // The detail branches test m_iType, the type the created object reports, rather
                // than the parsed node name.
                cGUITabControl tabcom = (obj as cGUITabControl);
                // Tab buttons get a second style from the "Tab"-prefixed attributes, on top of the
                // control's own Base style.
                setTabXMLToStyle("Tab", node, tabcom.m_TabButtonStyle, tabcom);
            }
            else if (EGUI_TYPE.eGUIComboGrid == obj.m_iType)
            {
                cGUIComboGrid comb = (obj as cGUIComboGrid);
                // The grid's origin is the top-left corner of the component's own Position.
                Vector2 left = new Vector2(comb.m_Rect.x, comb.m_Rect.y);
                Vector2 right = StringToVector2(node.GetString("Grid"));
                Vector3 col = StringToVector3(node.GetString("Slot"));
                comb.SetTexture(node.GetString("Texture"));
                // Grid is read as "a,b" and Slot as "a,b,c"; both must be present, or the parse
                // fails.
                comb.InitArgs(left, right, col);
            }
            else if (EGUI_TYPE.eGUIComboLabel == obj.m_iType)
            {
                cGUIComboLabel combl = (obj as cGUIComboLabel);
                // Missing Symmet reads as true, while missing Spacing and TextHeight read as 0.
                combl.m_Symmet = node.GetBoolean("Symmet");
                combl.m_Spacing = node.GetInt("Spacing");
                combl.m_TextHeight = node.GetInt("TextHeight");
                setXMLToStyle("Left", node, combl.m_LeftStyle, combl);
                setXMLToStyle("Right", node, combl.m_RightStyle, combl);
            }
            else if (EGUI_TYPE.eGUIProgressBar == obj.m_iType)
            {
                cGUIProgressBar progress = (obj as cGUIProgressBar);
                // The bar's style and icons come from "Bar"-prefixed attributes, separate from the
                // frame's Base style.
                setProgressXMLToStyle("Bar", node, progress.m_BarStyle, progress);
            }
            else if (EGUI_TYPE.eGUIPanelGrid == obj.m_iType)
            {
                cGUIPanelGrid panel = (obj as cGUIPanelGrid);
                // Grid is parsed as two comma-separated numbers into m_GridSize.
                panel.m_GridSize = StringToVector2(node.GetString("Grid"));
            }else if(EGUI_TYPE.eGUIHeroPanel == obj.m_iType)
            {
                cGUIHeroList panel = obj as cGUIHeroList;
                // A template button is built from HeroButton (a rect) and from
                // HeroButtonStyle-prefixed style attributes; it is not added to any child list
                // here.
                panel.m_BaseButton = new cGUIButton();
                panel.m_BaseButton.m_Rect = StringToRect(node.GetString("HeroButton"));
                panel.m_BaseButton.m_GUIStyle = new UnityEngine.GUIStyle();
                setXMLToStyle("HeroButtonStyle", node, panel.m_BaseButton.m_GUIStyle, panel.m_BaseButton);
            }
            else if (EGUI_TYPE.eGUICheckBoxIcon == obj.m_iType)
            {
                cGUICheckBoxIcon checkicon = (obj as cGUICheckBoxIcon);
                setXMLToStyle("IconStyle", node, checkicon.m_Icon.m_GUIStyle,checkicon.m_Icon);
                setXMLToStyle("LabelStyle", node, checkicon.m_Label.m_GUIStyle,checkicon.m_Label);
                // The icon is a square with a side equal to the row height, and the label fills
                // the rest. For a 200×40 rect, the icon is (0,0,40,40) and the label is
                // (40,0,160,40).
                checkicon.m_Label.m_Rect = new Rect(checkicon.m_Rect.height, 0, checkicon.m_Rect.width - checkicon.m_Rect.height,checkicon.m_Rect.height);
                checkicon.m_Icon.m_Rect = new Rect(0,0, checkicon.m_Rect.height,checkicon.m_Rect.height);
            }
            else if (EGUI_TYPE.eGUIItemIcon ==obj.m_iType)
            {
                cGUIItemIcon comp = (obj as cGUIItemIcon);
                // The sub-rects are fractions of the item's size. For a 100×100 rect: select
                // (0,0,100,100), item icon (2,2,96,96), time icon (65,65,32,32), name label
                // (0,65,100,35).
                comp.m_SeletcIcon.m_Rect = new Rect(0,0,comp.m_Rect.height,comp.m_Rect.width);
                comp.m_ItemIcon.m_Rect = new Rect(comp.m_Rect.height*0.02f,comp.m_Rect.width *0.02f,comp.m_Rect.width*0.96f,comp.m_Rect.width*0.96f);
                comp.m_ItemTimeIcon.m_Rect = new Rect(comp.m_Rect.height*0.65f,comp.m_Rect.width *0.65f,comp.m_Rect.height*0.32f,comp.m_Rect.width*0.32f);
                comp.m_ItemNameLabel.m_Rect = new Rect(0,comp.m_Rect.width *0.65f,comp.m_Rect.height,comp.m_Rect.width*0.35f);
            }else if (EGUI_TYPE.eGUILabel == obj.m_iType)
            {
                cGUILabel label = (obj as cGUILabel);
                // The Caption attribute is a string-table key, which GetCaption resolves to
                // display text.
                label.SetCaption(GetCaption(node.GetString("Caption")));
            }
            else if (EGUI_TYPE.eGUIButton == obj.m_iType)
            {
                cGUIButton button = (obj as cGUIButton);
                button.SetCaption(GetCaption(node.GetString("Caption")));
            }
            
            // Every component gets the form as m_TopParent, however deeply it is nested.
            obj.m_TopParent = form;
            // The form branch is for a null parent; otherwise the component is attached only if
            // the parent has a child list, and a list-less parent leaves it unattached with no
            // m_Parent.
            if(RuntimeServices.EqualityOperator(parentComp, null))
            {
                form.m_ChildList.Add(obj);
                obj.m_Parent = form;
            }else{
                if (parentComp.m_ChildList != null)
                {
                    parentComp.m_ChildList.Add(obj);
                    obj.m_Parent = parentComp;
                }
            }
            
            // Nodes with children recurse. Tab controls split their children into pages; every
            // other type uses itself as the parent.
            if (node.ChildCount() > 0)
            {
                if (EGUI_TYPE.eGUITabControl == obj.m_iType)
                {
                    cGUITabControl tabcom = (obj as cGUITabControl);
                    // TabRect is read only when the tab control has child nodes.
                    tabcom.m_TabRect = StringToRect(node.GetString("TabRect"));
                    // Both lists are cleared, so the tab titles and pages come only from this
                    // layout.
                    tabcom.m_TabString.Clear();
                    tabcom.m_TabChildList.Clear();
                    for (int subindex = 0; subindex < node.ChildCount(); subindex++)
                    {
                        // Each direct child node of a tab control is one page, and gets its own
                        // child array.
                        tabcom.m_TabChildList.Add(new UnityScript.Lang.Array());
                        // Page titles are the page numbers as strings: "1", "2", and so on.
                        tabcom.m_TabString.Add(RuntimeServices.op_Addition(string.Empty, subindex + 1));
                        cGUITabControl tabparent = tabcom;
                        object tablist = tabcom.m_TabChildList[subindex];
                        if (!(tablist is UnityScript.Lang.Array))
                        {
                            tablist = RuntimeServices.Coerce(tablist, typeof(UnityScript.Lang.Array));
                        }
                        // The control's m_ChildList is pointed at the current page array, so the
                        // recursive call attaches that page's components there. After the loop, it
                        // is left pointing at the last page.
                        tabparent.m_ChildList = (UnityScript.Lang.Array)tablist;
                        // Recursion is on the page node, so the page's own children become
                        // components and the page node itself creates none.
                        SetComponentData(form, tabcom, node.ChildOf(subindex));
                    }
                }
                else
                {
                    // For non-tab types, the node's children attach to this component's
                    // m_ChildList.
                    SetComponentData(form, obj, node);
                }
            }
            // OnReady runs bottom-up: children first, then their parent.
            obj.OnReady();
            // This lets the form capture components by ID, as cformWebView does.
            form.OnNewComponent(obj);
        }
    }

    /// <summary>
    /// Returns an empty string for an empty key, and also when the string table answers the literal
    /// "Null"; otherwise it returns the table's message. A null key would throw on the Length
    /// check.
    /// </summary>
    public virtual string GetCaption(String msg)
    {
        String Result;
        if (msg.Length < 1)
        {
            Result = string.Empty;
        }
        else
        {
            String str = string.Empty;
                str = main.g_StringTable.GetMessage(msg);
                // "Null" is the table's not-found answer, so an unknown key yields an empty
                // caption rather than that word.
                if (str != "Null")
                {
                    Result = main.g_StringTable.GetMessage(msg);
                    return Result;
                }
                else
                {
                    Result = string.Empty;
                    return Result;
                }
        }
        return Result;
    }

    /// <summary>
    /// Reads one style group, with the prefix joined to fixed suffixes. With name "Left", the
    /// attributes are LeftNormalTexture, LeftNormalColor, LeftBorder, LeftFontSize, and so on.
    /// Textures go to the component through its setters; colours, offsets, alignment and font size
    /// go into the given style.
    /// </summary>
    public virtual void setXMLToStyle(string name, GUIXMLNode node, GUIStyle style, cGUIBase comp)
    {
        comp.SetIcon(node.GetString(RuntimeServices.op_Addition(name, "NormalTexture")));
        comp.SetHoverIcon(node.GetString(RuntimeServices.op_Addition(name, "HoverTexture")));
        comp.SetOnNormalIcon(node.GetString(RuntimeServices.op_Addition(name, "OnNormalTexture")));
        style.normal.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "NormalColor")));
        style.hover.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "HoverColor")));
        style.onNormal.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "OnNormalColor")));
        style.border = StringToRectOffset(node.GetString(RuntimeServices.op_Addition(name, "Border")));
        style.padding = StringToRectOffset(node.GetString(RuntimeServices.op_Addition(name, "Padding")));
        // The integer is cast straight to TextAnchor, so a missing attribute (0) gives UpperLeft.
        style.alignment = (TextAnchor)node.GetInt(RuntimeServices.op_Addition(name, "Alignment"));
        style.fontSize = node.GetInt(RuntimeServices.op_Addition(name, "FontSize"));
        
        // These two settings are fixed for every style, whatever the XML says.
        style.clipping = (TextClipping.Overflow);
        style.stretchWidth = false;
    }

    /// <summary>
    /// Same attribute scheme as setXMLToStyle, but the textures go to the tab control's tab-icon
    /// setters.
    /// </summary>
    public virtual void setTabXMLToStyle(string name, GUIXMLNode node, GUIStyle style, cGUITabControl comp)
    {
        comp.SetTabIcon(node.GetString(RuntimeServices.op_Addition(name, "NormalTexture")));
        comp.SetHoverTabIcon(node.GetString(RuntimeServices.op_Addition(name, "HoverTexture")));
        comp.SetOnNormalTabIcon(node.GetString(RuntimeServices.op_Addition(name, "OnNormalTexture")));
        style.normal.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "NormalColor")));
        style.hover.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "HoverColor")));
        style.onNormal.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "OnNormalColor")));
        style.border = StringToRectOffset(node.GetString(RuntimeServices.op_Addition(name, "Border")));
        style.padding = StringToRectOffset(node.GetString(RuntimeServices.op_Addition(name, "Padding")));
        style.alignment = (TextAnchor)node.GetInt(RuntimeServices.op_Addition(name, "Alignment"));
        style.fontSize = node.GetInt(RuntimeServices.op_Addition(name, "FontSize"));

        style.clipping = (TextClipping.Overflow);
        style.stretchWidth = false;
    }

    /// <summary>
    /// Same attribute scheme as setXMLToStyle, but the textures go to the progress bar's bar-icon
    /// setters.
    /// </summary>
    public virtual void setProgressXMLToStyle(string name, GUIXMLNode node, GUIStyle style, cGUIProgressBar comp)
    {
        comp.SetBarIcon(node.GetString(RuntimeServices.op_Addition(name, "NormalTexture")));
        comp.SetHoverBarIcon(node.GetString(RuntimeServices.op_Addition(name, "HoverTexture")));
        comp.SetOnNormalBarIcon(node.GetString(RuntimeServices.op_Addition(name, "OnNormalTexture")));
        style.normal.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "NormalColor")));
        style.hover.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "HoverColor")));
        style.onNormal.textColor = StringToColor(node.GetString(RuntimeServices.op_Addition(name, "OnNormalColor")));
        style.border = StringToRectOffset(node.GetString(RuntimeServices.op_Addition(name, "Border")));
        style.padding = StringToRectOffset(node.GetString(RuntimeServices.op_Addition(name, "Padding")));
        style.alignment = (TextAnchor)node.GetInt(RuntimeServices.op_Addition(name, "Alignment"));
        style.fontSize = node.GetInt(RuntimeServices.op_Addition(name, "FontSize"));

        style.clipping = (TextClipping.Overflow);
        style.stretchWidth = false;
    }

    /// <summary>
    /// Parses "x,y". Convert.ToSingle without a culture uses the current culture, unlike
    /// GUIXMLNode.GetFloat.
    /// </summary>
    public static Vector2 StringToVector2(string str)
    {
        // `","[0]` is the comma character, so the string splits on commas only.
        string[] strarray = str.Split(","[0]);
        return new Vector2(Convert.ToSingle(strarray[0]), Convert.ToSingle(strarray[1]));
    }

    /// <summary>
    /// Parses "x,y,z"; extra fields are ignored, and too few throw.
    /// </summary>
    public virtual Vector3 StringToVector3(string str)
    {
        string[] strarray = str.Split(","[0]);
        return new Vector3(Convert.ToSingle(strarray[0]), Convert.ToSingle(strarray[1]), Convert.ToSingle(strarray[2]));
    }

    /// <summary>
    /// Parses "x,y,w,h". For example, "10,20,300,40" gives a rect at (10,20) that is 300 wide and
    /// 40 high.
    /// </summary>
    public static Rect StringToRect(string str)
    {
        string[] strarray = str.Split(","[0]);
        return new Rect(Convert.ToSingle(strarray[0]), Convert.ToSingle(strarray[1]),Convert.ToSingle(strarray[2]), Convert.ToSingle(strarray[3]));
    }

    /// <summary>
    /// Parses "r,g,b" as 0–1 floats, and alpha is 1. For example, "1,0.5,0" gives r=1, g=0.5, b=0,
    /// a=1.
    /// </summary>
    public static Color StringToColor(string str)
    {
        string[] strarray = str.Split(","[0]);
        return new Color(Convert.ToSingle(strarray[0]), Convert.ToSingle(strarray[1]), Convert.ToSingle(strarray[2]));
    }

    /// <summary>
    /// The four integers go to RectOffset in its order: left, right, top, bottom.
    /// </summary>
    public static RectOffset StringToRectOffset(string str)
    {
        string[] strarray = str.Split(","[0]);
        return new RectOffset(Convert.ToInt32(strarray[0]), Convert.ToInt32(strarray[1]), Convert.ToInt32(strarray[2]), Convert.ToInt32(strarray[3]));
    }
}
