/// <summary>
/// Kind of a GUI control; the names are the element names of the layout files (GUILoader parses
/// them with Enum.Parse).
/// </summary>
public enum EGUI_TYPE
{
	eGUIForm,
	eGUIButton,
	eGUILabel,
	eGUILayout,
	eGUICheckBox,
	eGUIScrollPanel,
	eGUIEdit,
	eGUIComboGrid,
	eGUIPanel,
	eGUIHeroPanel,
	eGUITabControl,
	eGUISlider,
	eGUIProgressBar,
	eGUIComboLabel,
	eGUIPanelGrid,
	eGUICheckBoxIcon,
	eGUIHeroCard,
	eGUIItemIcon,
	eGUIDragIcon,
	eGUIList,
	eGUIPopupMenu,
	eGUIScrollView,
	MaxCount,
}
