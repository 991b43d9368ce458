// Stand-in for the namespaces of assets that the scripts import but use nothing from: DOTween (DG.Tweening),
// Unity UI Extensions, I2 Localization (I2.Loc), a PlayerPrefs extension (JU.PlayerPrefsExt), Easy Save 2's
// ES2Types and Easy Save 3's ES3Internal. A namespace is seen by another assembly only through a type in it,
// so each holds one internal marker type.
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Extensions { internal static class NamespaceMarker { } }
namespace I2.Loc { internal static class NamespaceMarker { } }
namespace JU.PlayerPrefsExt { internal static class NamespaceMarker { } }
namespace ES2Types { internal static class NamespaceMarker { } }
namespace ES3Internal { internal static class NamespaceMarker { } }
