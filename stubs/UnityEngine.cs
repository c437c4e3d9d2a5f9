// Stand-in for the Unity engine: only the base class that plugins and game components derive from.
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}
