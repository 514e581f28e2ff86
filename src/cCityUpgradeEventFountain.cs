/// <summary>
/// Runs a cooldown-driven collect action. OnUpdateComp builds the panel and sets cding from player
/// cooldown slot 13, and OnUpdate refreshes the count and remaining-time labels each time it is
/// called. OnBtnClick either shows a busy message while cding is set, or checks the count and timer
/// before sending a collect request to the server. cding is the only state shared between these
/// calls, and only OnUpdateComp writes it.
/// </summary>
[System.Serializable]
public class cCityUpgradeEventFountain : cCityUpgradeEventBase
{
	/// <summary>
	/// Keeps its last value when the cooldown lookup fails, so a stale true keeps blocking clicks
	/// until OnUpdateComp sees the timer at zero.
	/// </summary>
	public bool cding = false;
	public cCityUpgradeEventFountain(string inMsg)
	{
		SetMsgPrefix(inMsg);
	}
	public override void OnUpdateComp(int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		bool bres = true;
		if (null == ms_pManager)
		{
			return;
		}
		if (null == inComp)
		{
			return;
		}
		this.SetBasicComponent(inSelIndex, inComp);
		this.SetLabelVisible(3, inComp);
		this.SetLabelVisible(4, inComp);
		this.SetLabelCaption(3, 9, inComp);
		this.SetLabelCaption(4, string.Empty, inComp);
		this.SetLabelCaption(5, string.Empty, inComp);
		this.SetButtonCaption(1, 1700, inComp);
		cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
		if (bres == main.g_PlayerProp.GetCD(13, cd))
		{
			// Shows, for example, "2/5" for two uses left out of five.
			this.SetLabelCaption(4, string.Format("{0}/{1}", cd.iCount, cd.iMaxCount), inComp);
			if (cd.iTime != 0)
			{
				this.SetLabelVisible(5, inComp);
				inComp.ppIconList[2].SetVisible(true);
				this.SetLabelCaption(5, cMapHelper.CVT_TimeToHHMMSS(cd.iTime), inComp);
				this.SetButtonCaption(1, 1710, inComp);
				cding = true;
			}
			else
			{
				this.SetLabelCaption(5, string.Empty, inComp);
				cding = false;
			}
		}
		// Level and threshold are both the literal 1, so the building's own level plays no part
		// here.
		this.SetButtonVisibleByLevel(1, 1, 1, inComp);
		this.HideUnusedButton(2, inComp);
		this.HideUnusedButton(3, inComp);
		this.HideUnusedButton(4, inComp);
	}
	public override void OnUpdate(int i, cFormCityUpgrade.cComp inComp)
	{
		bool bres = true;
		cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
		if (bres == main.g_PlayerProp.GetCD(13, cd))
		{
			this.SetLabelCaption(4, string.Format("{0}/{1}", cd.iCount, cd.iMaxCount), inComp);
			if (cd.iTime != 0)
			{
				this.SetLabelVisible(5, inComp);
				inComp.ppIconList[2].SetVisible(true);
				this.SetLabelCaption(5, cMapHelper.CVT_TimeToHHMMSS(cd.iTime), inComp);
			}
			else
			{
				// Unlike OnUpdateComp, the zero-time branch here also hides label 5 and icon 2,
				// which a running timer made visible.
				this.HideUnusedLabel(5, inComp);
				inComp.ppIconList[2].Hide();
				this.SetLabelCaption(5, string.Empty, inComp);
			}
		}
	}
	public override void OnBtnClick(int inBtnIndex, int inSelIndex, cFormCityUpgrade.cComp inComp)
	{
		bool bres = true;
		if (null == ms_pManager)
		{
			return;
		}
		if (cding == bres)
		{
			cFormSysVIM pForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM)) as cFormSysVIM);
			if (null != pForm)
			{
				pForm.Parse(main.g_StringTable.GetMessage("cityupd_1711"));
			}
		}
		else
		{
			cCityObjData pCOD = new cCityObjData();
			if (!ms_pManager.GetBuildingData(inSelIndex, pCOD))
			{
				return;
			}
			switch (inBtnIndex)
			{
				case 1:
					{
						cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
						if (bres == main.g_PlayerProp.GetCD(13, cd))
						{
							cFormMultiUse mu = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse);
							if (null == mu)
							{
								return;
							}
							// The count is checked before the timer, so an exhausted count reports
							// message 12720013 even while the timer runs.
							if (cd.iCount <= 0)
							{
								mu.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetString("12720013", "string_content"), 0);
								mu.Popup();
								return;
							}
							if (cd.iTime != 0)
							{
								mu.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetString("12720014", "string_content"), 0);
								mu.Popup();
								return;
							}
							main.g_SoundManger.Play3DEffectSound("90905005", null, true);
							TcpSocket.MudServerMgr.SInput.SendData("levy_mana " + pCOD.GUID);
						}
					}
					break;
			}
		}
	}
}
