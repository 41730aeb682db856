// Stand-in for the Unity engine namespaces that the code imports but uses nothing from.
namespace UnityEngine.Assertions
{
}

namespace UnityEngine.Serialization
{
}
