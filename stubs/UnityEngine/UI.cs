// Stand-in for Unity's UnityEngine.UI namespace: imported by the code, nothing in it is used.
namespace UnityEngine.UI
{
	internal static class UINamespace { }
}
