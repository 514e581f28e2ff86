/*
 * Demo form that clones a template button twenty times into a scroll panel; long-pressing any copy
 * logs its tag and writes the tag onto the template.
 */
using UnityEngine;
[System.Serializable]
public class cFormUnKnow : cGUIForm
{
	public cGUILayout m_ChatForm;
	public cGUIScrollPanel m_SP;
	public cGUIButton m_btn;
	public cFormUnKnow()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string ls_ID = obj.m_ID;
		switch(ls_ID)
		{
		case "btn":
			this.m_btn = ((cGUIButton)obj);
			break;
		}
	}

	public override void OnReady()
	{
		this.m_SP = new cGUIScrollPanel();
		this.m_SP.m_Rect = new Rect(100f, 0f, 800, 600);
		for (int i = 0; i < 20; i++)
		{
			cGUIButton lBtn = new cGUIButton();
			this.m_btn.CopyTo(lBtn);
			// Copies sit 150 apart and shrink by 10 in width per index, so copy 5 is at y 750 and
			// 750 wide; the last copy ends at 2985, well past the 600-high panel.
			lBtn.m_Rect = new Rect(0f, (float)(150 * i), (800 - 10 * i), 135f);
			lBtn.m_iTag = i;
			lBtn.m_OnMouseLongDown = (lObj) => this.OnBtnClick((cGUIButton)lObj);
			lBtn.SetCaption(lBtn.m_iTag.ToString());
			this.m_SP.m_ChildList.Add(lBtn);
		}
		this.m_SP.OnReady();
		this.m_ChildList.Add(this.m_SP);
	}

	public virtual void OnBtnClick(cGUIButton obj)
	{
		Debug.Log(obj.m_iTag);
		this.m_btn.SetCaption(obj.m_iTag.ToString());
	}

	public virtual void OnLinkClick(object data)
	{
		Debug.Log(data as string);
	}

	public override void OnPaint()
	{
		base.OnPaint();
		if (GUI.Button(new Rect(200, 200, 100, 100), "asdadas"))
		{
			this.m_ChatForm.ParseMsg("這是測試<item:15>喔喔喔");
			this.m_ChatForm.ParseMsg("這是物品<item:38>和物品<item:40>");
		}
	}

}
