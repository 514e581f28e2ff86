/// <summary>
/// An enum of two values: Normal is 0, X is 1.
/// </summary>
public enum CenterType
{
	Normal,
	X,
}
