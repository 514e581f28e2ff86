/// <summary>
/// Buttons of cFormMainBottom by tag (0..7).
/// </summary>
public enum eMainBtnSet
{
	eBtnMain,
	eBtnHero,
	eBtnEquip,
	eBtnBattle,
	eBtnRaidBoss,
	eBtnActivity,
	eBtnFunc,
	eBtnChat,
}
