// Namespaces that the app's using lines name; nothing of them is used yet, so each holds only a marker.
namespace LiveQuiz.Common
{
    public static class CommonModels { }
}
namespace LiveQuiz.Common.IPlayModels.Game { internal static class NamespaceMarker { } }
namespace LiveQuiz.Common.Enums { internal static class NamespaceMarker { } }
namespace LiveQuiz.Common.Service { internal static class NamespaceMarker { } }
namespace LiveQuiz.Common.Models.Spin { internal static class NamespaceMarker { } }
namespace LiveQuiz.Common.Models.Theme { internal static class NamespaceMarker { } }
namespace LiveQuiz.DTO { internal static class NamespaceMarker { } }
