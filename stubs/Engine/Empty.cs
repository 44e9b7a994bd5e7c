// Stand-in for the engine's UnityEngine.Networking and UnityEngine.AddressableAssets namespaces: src/ only imports them.
namespace UnityEngine.Networking { public static class NamespaceMarker { } }
namespace UnityEngine.AddressableAssets { public static class NamespaceMarker { } }
