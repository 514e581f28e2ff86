/// <summary>
/// Slots of cFormBtnSet (0..14, its button tags). Slots 2-5, 12 and 14 follow InitBtn; the
/// buttons that need m_BtnClickFunction sit on slots without a cFormCommon tab, and Store, Quest,
/// Achieve and Alliance on the four tab slots.
/// </summary>
public enum eBtnSet
{
	eBtnStore,
	eBtnQuest,
	eBtnGameSetting,
	eBtnMail,
	eBtnEmporium,
	eBtnVIP,
	eBtnWarInfo,
	eBtnAchieve,
	eBtnPurchase,
	eBtnMain,
	eBtnRegion,
	eBtnResource,
	eBtnWorld,
	eBtnAlliance,
	eBtnPromotion,
}
