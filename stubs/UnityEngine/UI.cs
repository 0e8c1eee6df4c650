// Stand-in for the Unity engine (UnityEngine.UI): Unity's own UI library; src/ names the namespace and uses none of its types.
namespace UnityEngine.UI
{
}
