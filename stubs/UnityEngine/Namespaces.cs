// Stand-in for Unity namespaces that src/ imports without using a type from them (UnityEngine.Assertions,
// UnityEngine.Serialization, TextMesh Pro's TMPro). A namespace is visible to another assembly only
// through a type, so each holds one internal placeholder.
namespace UnityEngine.Assertions { internal static class AssertionsNamespace { } }
namespace UnityEngine.Serialization { internal static class SerializationNamespace { } }
namespace TMPro { internal static class TMProNamespace { } }
