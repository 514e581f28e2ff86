/// <summary>
/// Where an item shown by cFormEquipInfo.ShowInfo comes from; its type 1 only shows the item.
/// </summary>
public enum eEquipPlace
{
	BACK = 1,
	LIST = BACK,
}
