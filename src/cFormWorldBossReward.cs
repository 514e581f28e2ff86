/// <summary>
/// Shows the reward list for a world boss stage. SetWorldBossReward looks up that stage's
/// reward_info string and rebuilds the layout from it, and the exit button hides the form. Showing
/// or hiding turns the same camera and map controls off and on as the world boss form.
/// </summary>
[System.Serializable]
public class cFormWorldBossReward : cGUIForm
{
	public cGUIButton m_Btn;

	public cGUILayout m_Layout;

	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "ExitBtn")
		{
			m_Btn = (obj as cGUIButton);
			m_Btn.m_OnMouseClick = this.OnBtnClick;
		}
		else if (id == "Layout")
		{
			m_Layout = (obj as cGUILayout);
		}
	}

	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public virtual void SetWorldBossReward(int iVal)
	{
		string msg = main.g_StringTable.GetString(iVal.ToString(), "reward_info");
		m_Layout.ClearAll();
		m_Layout.ParseMsg(msg);
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		((cGUIForm)this).Hide();
	}
}
