/*
 * Backs a profile edit screen. The constructor asks the shared profile service to load the user.
 * SubmitCommand runs Submit, which checks that name, pincode and email are filled, posts the user
 * to the update endpoint, and on an OK response stores the same object as JSON under "UserCred" in
 * the application properties.
 */
using System.Threading.Tasks;
using LiveQuiz.Common;
using LiveQuiz.DTO;
using Newtonsoft.Json;
using Plugin.LatestVersion;
using DravaNia.Helpers;
using DravaNia.Pages;
using DravaNia.Services;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace DravaNia.ViewModels
{
    public class AccountViewModel : BaseViewModel
    {
        public AsyncCommand SubmitCommand { get; }

        public AccountViewModel()
        {
            // The base constructor has already set Loading and assigned profileService, so this
            // replaces the state with Success and the call below can use the service.
            CurrentState = LayoutState.Success;
            SubmitCommand = new AsyncCommand(Submit);
            profileService.GetProfileData();
        }

        public async Task Submit()
        {
            CurrentState = LayoutState.Loading;
            // A field counts as missing only when it is exactly the empty string; when several are
            // empty, the alert names just the first in the order name, pincode, email.
            if (profileService.User.Name != "" && profileService.User.Pincode != "" && profileService.User.EmailId != "")
            {
                var res = await StaticApi.ApiClient.CallAPI("/Profile/UpdateProfile", profileService.User);
                if (res.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Application.Current.Properties["UserCred"] = JsonConvert.SerializeObject(profileService.User);
                    var response = await res.Content.ReadAsStringAsync();
                }
            }
            else if (profileService.User.Name == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Enter name", "OK");
            }
            else if (profileService.User.Pincode == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Enter Pincode", "OK");
            }
            else if (profileService.User.EmailId == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Enter EmailId", "OK");
            }
            // Every path that does not throw ends here, including a non-OK response, which returns
            // to Success with no message.
            CurrentState = LayoutState.Success;
        }
    }
}
