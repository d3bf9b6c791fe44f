// Stand-in for the Unity engine: the scripts import these namespaces and use nothing from them, so
// each holds one empty type that keeps the import valid.
namespace UnityEngine.UI
{
	public class Text : Component { }
}

namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : System.Attribute { }
}
