/// <summary>
/// Download queues of ResourcesManager, one per kind (0..6 index its 7 queues).
/// </summary>
public enum DOWNLOADRES_TYPE
{
	Xml,
	Icon,
	OtherIcon,
	Sound,
	Building,
	Model,
	Scene,
}
