/*
 * Loads referral information once, when constructed, into MoreInfo, with CurrentState moving from
 * Loading to Success or Fail. The class is partial because the CommunityToolkit.Mvvm
 * [ObservableProperty] attribute generates the public CurrentState and MoreInfo properties, with
 * change notification, from the private fields below.
 */
using System;
using System.Collections.Generic;
using DravaNia.Helpers;
using static DravaNia.Helpers.StaticApi;
using DravaNia.Models;
using Newtonsoft.Json;
using System.Net.Http;
using CommunityToolkit.Mvvm.ComponentModel;
using Xamarin.CommunityToolkit.UI.Views;

namespace DravaNia.ViewModels
{
    public partial class KnowMoreViewModel : ObservableObject
    {
        /// <summary>
        /// GetData is async void, so the constructor returns before the data arrives.
        /// </summary>
        public KnowMoreViewModel()
        {
            GetData();
        }

        private async void GetData()
        {
            CurrentState = LayoutState.Loading;
            try
            {
                var response = await StaticApi.ApiClient.CallAPI("HomePage/KnowMoreReferralInfo",
                    new { });

                // IsSuccessStatusCode accepts any 2xx status, not only 200.
                if(response.IsSuccessStatusCode)
                {
                    var strResponse = await response.Content.ReadAsStringAsync();
                    MoreInfo = await response.Content.ReadAsAsync<KnowMoreInfo>();
                    CurrentState = LayoutState.Success;
                }
                else
                {
                    CurrentState = LayoutState.Fail;
                }
            }
            catch (Exception)
            {
                // A call that throws fails as a non-success status does.
                CurrentState = LayoutState.Fail;
            }
        }

        /// <summary>
        /// Set only inside GetData; the view reads it through the generated CurrentState property.
        /// </summary>
        [ObservableProperty]
        LayoutState currentState;


        [ObservableProperty]
        KnowMoreInfo moreInfo;

    }

    /// <summary>
    /// Deserialized from the response: one list of WelcomeModel per language, English and Hindi.
    /// </summary>
    public class KnowMoreInfo
    {
        public List<WelcomeModel> English { get; set; }
        public List<WelcomeModel> Hindi { get; set; }
    }
}
