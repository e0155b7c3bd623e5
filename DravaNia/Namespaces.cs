// Namespaces that the app's using lines name; nothing of them is used, so each is only declared.
namespace DravaNia.Installs.Interfaces { }
namespace DravaNia.ModelView { }
namespace DravaNia.Models.RequestModels { }
namespace DravaNia.Models.Responses { }
namespace DravaNia.Pages { }
namespace DravaNia.Resources { }
namespace DravaNia.Services.APIRequest { }
namespace DravaNia.Utils { }
namespace DravaNia.ViewModels.Draw { }
namespace DravaNia.ViewModels.Profile { }
namespace DravaNia.Views.Dashboard { }
namespace DravaNia.Views.LuckyDraw { }
namespace DravaNia.Views.MyTeam { }
