/*
 * Stand-in for the Unity engine: the namespace UnityScript.Lang, which src/ names and uses nothing
 * from.
 */
namespace UnityScript.Lang;

internal static class Namespace { }
