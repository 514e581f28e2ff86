/*
 * Plays a scripted two-sided dialogue during battle. SetInit reads a mob's chat lines from the
 * string table into a queue, using the ID set by SetMobID. Each Talk call advances the current
 * line and, when a line ends, shows the next one's text, icon and animation on its side while
 * masking the other side. Clicking the form drops the current line so the next Talk call moves on.
 * While the form is shown, automatic camera is off; on hide it is restored from the AutoCamera
 * preference.
 */
using System;using System.Collections;using System.Diagnostics;using Boo.Lang.Runtime;using UnityEngine;
[Serializable]
public class cFormBattleTalk : cGUIForm
{
	public cGUIPanel[] m_PnlTalk=new cGUIPanel[2];
	public cGUILayout[] m_pText=new cGUILayout[2];
	public cGUIPanel[] m_PnlAni=new cGUIPanel[2];
	public cGUIPanel[] m_PnlIcon=new cGUIPanel[2];
	public cGUIPanel[] m_PnlMask=new cGUIPanel[2];
	public string m_szMobID=string.Empty;
	/// <summary>
	/// Pending cTalk lines in string-table order.
	/// </summary>
	private Queue m_qTalkFlow=new Queue();
	/// <summary>
	/// Set by SetInit so the first Talk call brings the form to the front once.
	/// </summary>
	private bool m_bOpen=false;
	/// <summary>
	/// Line currently displayed; null means the next Talk call dequeues another.
	/// </summary>
	private cFormBattleTalk.cTalk m_pTalk=null;
	/// <summary>
	/// Seconds the current line has been shown.
	/// </summary>
	private float m_fTimer=0;
	/// <summary>
	/// One dialogue line: icon file under Interface/Texture, duration in seconds, side 0 or 1, and
	/// text.
	/// </summary>
	[Serializable]
	public class cTalk
	{
		public string m_szIcon=string.Empty;
		public float m_fTime=0;
		public int m_iPos=0;
		public string m_szText=string.Empty;
		public bool m_bEnd=false;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "talk":
				{
					this.m_PnlTalk[obj.m_iTag]=obj as cGUIPanel;
					return;
				}
			case "Text":
				{
					this.m_pText[obj.m_iTag]=obj as cGUILayout;
					return;
				}
			case "Ani":
				{
					this.m_PnlAni[obj.m_iTag]=obj as cGUIPanel;
					return;
				}
			case "Icon":
				{
					this.m_PnlIcon[obj.m_iTag]=obj as cGUIPanel;
					return;
				}
			case "mask":
				{
					this.m_PnlMask[obj.m_iTag]=obj as cGUIPanel;
					return;
				}
		}
	}
	public override void OnReady()
	{
		this.OnLanguage();
		// Each side's animation cycles two frames every 0.4 s and stays hidden until a line uses
		// that side.
		this.m_PnlAni[0].AddImage("Fx_a0001");
		this.m_PnlAni[0].AddImage("Fx_a0002");
		this.m_PnlAni[0].SetAnimate(true);
		this.m_PnlAni[0].m_fDeltaTime=0.4f;
		this.m_PnlAni[0].Hide();
		this.m_PnlAni[1].AddImage("Fx_a0001");
		this.m_PnlAni[1].AddImage("Fx_a0002");
		this.m_PnlAni[1].SetAnimate(true);
		this.m_PnlAni[1].m_fDeltaTime=0.4f;
		this.m_PnlAni[1].Hide();
		this.m_OnMouseClick=new cGUIObjectClickHandler(this.OnSkip);
	}
	public override void OnLanguage()
	{
	}
	public override void OnShow()
	{
		main.g_PlayerProp.m_bCameraAuto=false;
	}
	public override void OnHide()
	{
		int num=0;
		// A missing key counts as off, matching cFormBattleScene.OnShow.
		bool flag=PlayerPrefs.HasKey("AutoCamera");
		if (flag)
		{
			num=PlayerPrefs.GetInt("AutoCamera");
		}
		bool flag2=num==1;
		if (flag2)
		{
			main.g_PlayerProp.m_bCameraAuto=true;
		}
		else
		{
			main.g_PlayerProp.m_bCameraAuto=false;
		}
	}
	public virtual void OnSkip(cGUIBase obj)
	{
		// The next Talk call then dequeues a line, or ends the dialogue if none remain.
		this.m_pTalk=null;
	}
	public virtual void SetMobID(int iVal)
	{
		this.m_szMobID=iVal.ToString();
	}
	public virtual void SetInit()
	{
		this.m_PnlTalk[0].Hide();
		this.m_PnlTalk[1].Hide();
		this.m_PnlMask[0].Hide();
		this.m_PnlMask[1].Hide();
		// Discards any earlier queue, so calling SetInit again restarts the dialogue.
		this.m_qTalkFlow=new Queue();
		int @int=main.g_StringTable.GetInt(this.m_szMobID, "mob_chat_num");
		for (int num=1; num <= @int; num++)
		{
			string text=RuntimeServices.op_Addition(this.m_szMobID, num.ToString("00"));
			string @string=main.g_StringTable.GetString(text, "mob_chat_icon");
			// Lines whose icon is the literal text Null are left out.
			bool flag2=@string != "Null";
			if (flag2)
			{
				cFormBattleTalk.cTalk cTalk=new cFormBattleTalk.cTalk();
				cTalk.m_szIcon=@string;
				int int2=main.g_StringTable.GetInt(text, "mob_chat_time");
				// Duration is stored in milliseconds, so 2500 becomes 2.5 seconds.
				float num2=(float)int2/1000f;
				cTalk.m_fTime=num2;
				cTalk.m_iPos=main.g_StringTable.GetInt(text, "mob_chat_pos");
				cTalk.m_szText=main.g_StringTable.GetString(text, "mob_chat_text");
				this.m_qTalkFlow.Enqueue(cTalk);
			}
		}
		this.m_bOpen=true;
		this.m_pTalk=null;
	}
	public virtual int GetCount()
	{
		return this.m_qTalkFlow.Count;
	}
	/// <summary>
	/// Called once per step with the elapsed time. Returns false and hides the form once the queue
	/// is empty and the last line's time is up. A line's time is checked before it is added to, so
	/// a line lasts one step past its duration.
	/// </summary>
	public virtual bool Talk(float fdeltaTime)
	{
		bool bOpen=this.m_bOpen;
		if (bOpen)
		{
			this.ShowToFront();
			this.m_bOpen=false;
		}
		// The dialogue ends once no line is queued and the last one has had its time.
		bool flag=this.GetCount()==0 && (this.m_pTalk==null || this.m_fTimer >= this.m_pTalk.m_fTime);
		bool result;
		if (flag)
		{
			this.Hide();
			result=false;
		}
		else
		{
			bool flag2=this.m_pTalk !=null;
			if (flag2)
			{
				bool flag3=this.m_fTimer >= this.m_pTalk.m_fTime;
				if (flag3)
				{
					this.m_pTalk=null;
				}
				else
				{
					this.m_fTimer+=fdeltaTime;
				}
			}
			bool flag4=this.m_pTalk==null;
			if (flag4)
			{
				// Reached only with a nonempty queue, because an empty queue with no current line
				// already ended the dialogue above.
				this.m_pTalk=(this.m_qTalkFlow.Dequeue() as cFormBattleTalk.cTalk);
				bool flag5=this.m_pTalk !=null;
				if (flag5)
				{
					// Only the side equal to m_iPos shows; the other is masked with its animation
					// hidden. A position outside 0..1 masks both sides.
					for (int i=0; i <= 1; i++)
					{
						bool flag6=i==this.m_pTalk.m_iPos;
						if (flag6)
						{
							this.m_PnlTalk[i].Show();
							this.m_pText[i].ClearAll();
							this.m_pText[i].ParseMsg(this.m_pTalk.m_szText);
							this.m_PnlAni[i].Show();
							string text=RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", this.m_pTalk.m_szIcon);
							this.m_PnlIcon[i].SetIcon(text);
							this.m_PnlMask[i].Hide();
						}
						else
						{
							this.m_PnlAni[i].Hide();
							this.m_PnlMask[i].Show();
						}
					}
					// The new line's time starts counting on the next call.
					this.m_fTimer=0f;
				}
			}
			result=true;
		}
		return result;
	}
}
