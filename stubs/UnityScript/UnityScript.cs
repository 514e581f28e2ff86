// Stand-in for the UnityScript compiler assembly: the scripts import the namespace and use nothing in it.
namespace UnityScript
{
	internal static class NamespaceMarker
	{
	}
}
