/*
 * Drives a searchable pick list for one level of a country, state and city address, with the level
 * chosen by the constructor overload. Each overload sets the heading, binds DataSelectedCommand to
 * that level's handler and starts that level's fetch without awaiting it. Fetched items go into
 * both Datas, which is shown, and SearchData, which keeps the full result so Search can refilter
 * Datas by name. Picking an item writes it into the EditProfileViewModel passed in, clears the
 * levels below it, pops this page and then awaits Root.Visibility.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using DravaNia.Helpers;
using static DravaNia.Helpers.StaticApi;
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DravaNia.ViewModels
{
    public class LocationViewModel : BaseViewModel
    {
        /// <summary>
        /// The profile editor this page reports to; the selection handlers write into it rather
        /// than into this class's own Selected properties.
        /// </summary>
        EditProfileViewModel Root;

        public string SelectedisoCode { get; set; }

        public string SelectedCountryCode { get; set; }
        public string SelectedCountry { get; set; }

        public string SelectedState { get; set; }
        public string SelectedCity { get; set; }

        string heading;
        public string Heading
        {
            get
            {
                return heading;
            }
            set
            {
                heading = value;
                NotifyPropertyChanged("Heading");
            }
        }

        string keyword;
        public string Keyword
        {
            get
            {
                return keyword;
            }
            set
            {
                keyword = value;
                NotifyPropertyChanged("Keyword");
            }
        }
        /// <summary>
        /// Datas is the visible, filtered list; SearchData is the full fetched list and is never
        /// filtered, so clearing the keyword restores everything.
        /// </summary>
        public ObservableCollection<Country> Datas { get; set; }
        public ObservableCollection<Country> SearchData { get; set; }

        public Command DataSelectedCommand { get; }

        public AsyncCommand SearchCommand { get; }

        public AsyncCommand BackCommand { get; }

        /// <summary>
        /// The country level needs no code, and GetCountry sends an empty body.
        /// </summary>
        public LocationViewModel(EditProfileViewModel editProfileViewModel)
        {
            SearchData = new ObservableCollection<Country>();
            Datas = new ObservableCollection<Country>();
            Root = editProfileViewModel;
            Heading = "Select Country";

            DataSelectedCommand = new Command((parameter) => CountrySelected(parameter));
            SearchCommand = new AsyncCommand(() => Search());

            BackCommand = new AsyncCommand(() => BackClicked());

            GetCountry();
        }

        /// <summary>
        /// isoCode is sent as param to the states endpoint.
        /// </summary>
        public LocationViewModel(EditProfileViewModel editProfileViewModel, string isoCode)
        {
            Datas = new ObservableCollection<Country>();
            SearchData = new ObservableCollection<Country>();
            Root = editProfileViewModel;
            Heading = "Select State";

            DataSelectedCommand = new Command((parameter) => StateSelected(parameter));
            BackCommand = new AsyncCommand(() => BackClicked());

            SearchCommand = new AsyncCommand(() => Search());
            GetState(isoCode);
        }

        /// <summary>
        /// countrycode and isoCode go to the city endpoint as param1 and param2, in that order.
        /// </summary>
        public LocationViewModel(EditProfileViewModel editProfileViewModel, string countrycode, string isoCode)
        {
            Datas = new ObservableCollection<Country>();
            SearchData = new ObservableCollection<Country>();
            Root = editProfileViewModel;
            Heading = "Select City";
            DataSelectedCommand = new Command((parameter) => CitySelected(parameter));
            BackCommand = new AsyncCommand(() => BackClicked());
            SearchCommand = new AsyncCommand(() => Search());
            GetCity(countrycode, isoCode);
        }

        async Task BackClicked()
        {
            await NavigationHelper.PopPopupAsync();
        }
        /// <summary>
        /// Case-insensitive prefix match on Name: the keyword "in" keeps "India" and "Indonesia"
        /// but drops "Bahrain". An empty or null keyword copies every item back. No step awaits, so
        /// the method finishes before it returns.
        /// </summary>
        public async Task Search()
        {
            CurrentState = LayoutState.Loading;
            if (!string.IsNullOrEmpty(Keyword))
            {
                Datas.Clear();
                // Matching walks SearchData in order, so filtered results keep the server's order.
                for (int i = 0; i < SearchData.Count; i++)
                {
                    if (SearchData[i].Name.ToLower().StartsWith(Keyword.ToLower()))
                    {
                        Datas.Add(SearchData[i]);
                    }
                }
            }
            else
            {
                Datas.Clear();
                for (int i = 0; i < SearchData.Count; i++)
                {
                    Datas.Add(SearchData[i]);
                }
            }
            // A search with no match shows the Empty state rather than an empty list.
            if (Datas.Count == 0)
            {
                CurrentState = LayoutState.Empty;
            }
            else
            {
                CurrentState = LayoutState.Success;
            }
        }

        async Task GetCountry()
        {
            try
            {
                Heading = "Select Country";

                var res = await StaticApi.ApiClient.CallAPI("/Location/Countries", new { });

                // A non-OK status adds nothing and leaves CurrentState as it was; only an
                // exception sets Fail.
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    var strResponse = await res.Content.ReadAsStringAsync();
                    var response = await res.Content.ReadAsAsync<List<Country>>();
                    for (int i = 0; i < response.Count; i++)
                    {
                        Datas.Add(response[i]);
                        SearchData.Add(response[i]);
                    }
                    // A successful response with no items shows Empty rather than Success.
                    if (Datas.Count == 0)
                    {
                        CurrentState = LayoutState.Empty;
                    }
                    else
                    {
                        CurrentState = LayoutState.Success;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, from the request or from reading the body, shows Fail.
                CurrentState = LayoutState.Fail;
            }
        }

        /// <summary>
        /// Same steps as GetCountry, with the country's isoCode as param; the heading is set here
        /// again after the constructor already set it.
        /// </summary>
        async Task GetState(string isoCode)
        {
            try
            {
                Heading = "Select State";

                var res = await StaticApi.ApiClient.CallAPI("/Location/States",
                     new
                     {
                         param = isoCode
                     });

                if (res.StatusCode == HttpStatusCode.OK)
                {
                    var strResponse = await res.Content.ReadAsStringAsync();
                    var response = await res.Content.ReadAsAsync<List<Country>>();
                    for (int i = 0; i < response.Count; i++)
                    {
                        Datas.Add(response[i]);
                        SearchData.Add(response[i]);
                    }
                    if (Datas.Count == 0)
                    {
                        CurrentState = LayoutState.Empty;
                    }
                    else
                    {
                        CurrentState = LayoutState.Success;
                    }
                }
            }
            catch (Exception)
            {
                CurrentState = LayoutState.Fail;
            }
        }

        /// <summary>
        /// Same steps as GetCountry, against the city endpoint with both codes.
        /// </summary>
        async Task GetCity(string countrycode, string isoCode)
        {
            try
            {
                Heading = "Select City";

                var res = await StaticApi.ApiClient.CallAPI("/Location/City",
                     new
                     {
                         param1 = countrycode,
                         param2 = isoCode
                     });

                if (res.StatusCode == HttpStatusCode.OK)
                {
                    var strResponse = await res.Content.ReadAsStringAsync();
                    var response = await res.Content.ReadAsAsync<List<Country>>();
                    for (int i = 0; i < response.Count; i++)
                    {
                        Datas.Add(response[i]);
                        SearchData.Add(response[i]);
                    }
                    if (Datas.Count == 0)
                    {
                        CurrentState = LayoutState.Empty;
                    }
                    else
                    {
                        CurrentState = LayoutState.Success;
                    }
                }
            }
            catch (Exception)
            {
                CurrentState = LayoutState.Fail;
            }
        }

        async Task CountrySelected(object parameter)
        {
            // A parameter that is not a Country makes country null, and the next line throws.
            Country country = parameter as Country;
            // The country's isoCode is stored as Root.SelectedData.countryCode; state and city are
            // cleared because they belonged to the previous country.
            Root.SelectedData.countryCode = country.isoCode;
            Root.SelectedCountry = country.Name;
            Root.SelectedState = "";
            Root.SelectedCity = "";
            // Root's Visibility runs only after this page has been popped.
            await NavigationHelper.PopAsync();
            await Root.Visibility();

        }

        /// <summary>
        /// A state selection copies both the state's countryCode and isoCode into Root.SelectedData
        /// and clears only the city, keeping the chosen country.
        /// </summary>
        async Task StateSelected(object parameter)
        {
            Country country = parameter as Country;
            Root.SelectedData.countryCode = country.countryCode;
            Root.SelectedData.isoCode = country.isoCode;

            Root.SelectedState = country.Name;
            Root.SelectedCity = "";

            await NavigationHelper.PopAsync();
            await Root.Visibility();

        }

        /// <summary>
        /// Unlike the other handlers, a city selection leaves Root.SelectedData unchanged and holds
        /// Root.CurrentCityState at Loading from before the pop until Visibility finishes, then
        /// sets None.
        /// </summary>
        async Task CitySelected(object parameter)
        {
            Country country = parameter as Country;
            Root.CurrentCityState = LayoutState.Loading;

            Root.SelectedCity = country.Name;

            await NavigationHelper.PopAsync();
            await Root.Visibility();

            Root.CurrentCityState = LayoutState.None;


        }
    }
}
