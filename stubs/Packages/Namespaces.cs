// Stand-in namespaces that scripts import and take nothing from: UnityEngine.UIElements and
// Ookii.Dialogs. A namespace exists for the compiler only with a type in it, hence the markers.
namespace UnityEngine.UIElements { internal static class NamespaceMarker { } }
namespace Ookii.Dialogs { internal static class NamespaceMarker { } }
