// Stands in for the namespace UnityEngine.UI (Unity's own UI system), which some game files import
// without using any of its types.
namespace UnityEngine.UI
{
	class Marker { }
}
