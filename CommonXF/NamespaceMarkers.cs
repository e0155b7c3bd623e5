// The app's C# files have `using` lines for these CommonXF namespaces but use none of their
// members. A namespace exists in an assembly only when it holds a type, so each gets one internal
// marker type; an internal type is enough for another assembly's `using` line to find the
// namespace.

namespace CommonXF.XForms.Views { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Factory.Auth { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Factory.Data { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Abstraction.Data { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Abstraction.Auth { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Geolocation.Abstraction { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Geolocation.Factory { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Abstraction.Localization { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Factory.Localization { internal static class NamespaceMarker { } }
namespace CommonXF.Services.Session.Abstraction { internal static class NamespaceMarker { } }
namespace CommonXF.Models { internal static class NamespaceMarker { } }
namespace CommonXF.Helpers { internal static class NamespaceMarker { } }
namespace CommonXF.Constants { internal static class NamespaceMarker { } }
namespace CommonXF.Extensions { internal static class NamespaceMarker { } }
namespace CommonXF.Logger { internal static class NamespaceMarker { } }
