/*
 * Registers the desktop's GUI forms with two managers in fixed groups: DefaultCityUI hands forms
 * to g_CityManager as camera, click and city-form entries, and Default2DMapUI hands them to
 * g_2DMapManager per map kind (arena, world, region, resource area). Each form is fetched by type
 * from the cGUIDesktop and cast to cGUIBase before the add call. Both methods return early when
 * g_DesktopGame is null, registering nothing. The same form can sit in several groups, such as
 * cFormMainBottom in the city-form list and all four map lists.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class cMapUIInit : object
{
	[NonSerialized]
	public static UnityScript.Lang.Array ObjList = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Makes 36 add calls in three batches; only g_DesktopGame is tested, so g_CityManager must be
	/// set before this runs.
	/// </summary>
	public static void DefaultCityUI()
	{
		if(null == main.g_DesktopGame) return;
		
		// Camera batch: 17 forms. A null from GetForm passes through the cGUIBase cast as null,
		// while a form of another type would throw InvalidCastException.
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormVIM)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCityUpgrade)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormDoList)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormFastCrusade)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallengeInfo)) );
		// cFormVIP through cFormAllReward, seven forms, go only to the camera batch and are not
		// added to the click batch below.
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormVIP)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormStoreAndroid)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormStore)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSpecialReward)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRewardItemView)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormOnlineReward)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAllReward)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoadAni)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid02)) );
		main.g_CityManager.AddUICtrlCam( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid03)) );
		
		
		//------------------------------------
		// Click
		
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormVIM)) );
		// Click batch: 13 forms starting with cFormVIM on the line above; its order differs from
		// the camera batch, with the raid forms ahead of cFormWarChallengeInfo.
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCityUpgrade)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormDoList)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormFastCrusade)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid02)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid03)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallengeInfo)) );
		// cFormEmporium, cFormGameSettings and cForm91Interface appear only in the click batch.
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEmporium)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormGameSettings)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoadAni)) );
		main.g_CityManager.AddUICtrlClick( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cForm91Interface)) );
		
		// City-form batch: six forms, the main screen pieces plus cFormQuestList; none of them is
		// in the camera or click batch.
		main.g_CityManager.AddUICtrlCityForm( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBackground)) );
		main.g_CityManager.AddUICtrlCityForm( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)) );
		main.g_CityManager.AddUICtrlCityForm( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) );
		main.g_CityManager.AddUICtrlCityForm( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainChat)) );
		main.g_CityManager.AddUICtrlCityForm( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) );
		
		main.g_CityManager.AddUICtrlCityForm( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormQuestList)) );
	}
	/// <summary>
	/// Makes 14 add calls, one batch per map kind; only the desktop is tested, so g_2DMapManager
	/// must already be set.
	/// </summary>
	public static void Default2DMapUI()
	{
		if(null == main.g_DesktopGame) return;

		// Arena and world batches get the same three forms: bottom, top and bubble.
		main.g_2DMapManager.AddMapUIArena( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)) );
		main.g_2DMapManager.AddMapUIArena( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) );
		main.g_2DMapManager.AddMapUIArena( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) );

		main.g_2DMapManager.AddMapUIWorld( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)) );
		main.g_2DMapManager.AddMapUIWorld( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) );
		main.g_2DMapManager.AddMapUIWorld( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) );

		// Region and resource-area batches add cFormSwitchPage first, then the same three forms,
		// four each.
		main.g_2DMapManager.AddMapUIRegion( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSwitchPage)) );
		main.g_2DMapManager.AddMapUIRegion( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)) );
		main.g_2DMapManager.AddMapUIRegion( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) );
		main.g_2DMapManager.AddMapUIRegion( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) );

		main.g_2DMapManager.AddMapUIResArea( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSwitchPage)) );
		main.g_2DMapManager.AddMapUIResArea( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)) );
		main.g_2DMapManager.AddMapUIResArea( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) );
		main.g_2DMapManager.AddMapUIResArea( (cGUIBase)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) );
	}
};
