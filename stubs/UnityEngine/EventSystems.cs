// Stand-in for the namespace UnityEngine.EventSystems (Unity 4.6), which a script imports without using it.
namespace UnityEngine.EventSystems
{
	public partial class EventSystem : MonoBehaviour
	{
	}
}
