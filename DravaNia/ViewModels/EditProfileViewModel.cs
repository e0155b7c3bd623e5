/*
 * Backs the profile edit form. The constructor copies the stored profile from profileService.User
 * into bindable fields. Missing values fall back to "Select" or empty placeholders, and the
 * constructor also decides which of the state, city and field-of-study pickers are shown. Country,
 * state and city are picked on LocationPopup pages that receive this view model and the codes kept
 * in SelectedData. The date of birth comes from a date picker popup and is kept as yyyyMMdd text.
 * Submit writes the form fields back into profileService.User and checks them in a fixed order.
 * Only then does it post the user to /Profile/UpdateProfile; on OK it either reloads the profile
 * and pops back or, when BackBVisible is false, replaces the main page with a new MainShell.
 */
using DravaNia.Models;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using DravaNia.Views.ContentViews;
using Newtonsoft.Json;
using System.Globalization;
using Xamarin.Essentials;
using Plugin.FirebasePushNotification;
using DravaNia.Views.Popups;
using System.Net;
using Lottie.Forms;
using DravaNia.ViewModels;
using Plugin.FirebaseAuth;
using DravaNia.Views.AuthPages;
using DravaNia.Views;
using DravaNia.Helpers;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;

namespace DravaNia.ViewModels
{
    public class EditProfileViewModel:BaseViewModel
    {
        public string Heading { get; set; } = "";
        public ObservableCollection<Country> Datas { get; set; }
        LayoutState currentCityState;
        public LayoutState CurrentCityState { get => currentCityState; set { currentCityState = value; NotifyPropertyChanged("CurrentCityState"); } }

        string selectedCountry;
        public string SelectedCountry { get => selectedCountry; set { selectedCountry = value; NotifyPropertyChanged("SelectedCountry"); } }
        string selectedState;
        public string SelectedState { get => selectedState; set { selectedState = value; NotifyPropertyChanged("SelectedState"); } }

        string selectedCity;
        public string SelectedCity { get => selectedCity; set { selectedCity = value; NotifyPropertyChanged("SelectedCity"); } }

        bool stateVisible;
        public bool StateVisible { get => stateVisible; set { stateVisible = value; NotifyPropertyChanged("StateVisible"); } }

        bool cityVisible;
        public bool CityVisible { get => cityVisible; set { cityVisible = value; NotifyPropertyChanged("CityVisible"); } }

        
        bool backBVisible;
        public bool BackBVisible { get => backBVisible; set { backBVisible = value; NotifyPropertyChanged("BackBVisible"); } }

        /// <summary>
        /// Date shown in the picker, kept apart from the SelectedDOB text; it defaults to 1 January
        /// 1960 and is replaced by the stored DOB or a newly picked date.
        /// </summary>
        DateTime selectedDOBInPicker;
        public DateTime SelectedDOBInPicker { get => selectedDOBInPicker; set { selectedDOBInPicker = value; NotifyPropertyChanged("SelectedDOBInPicker"); } }

        public UserCred User { get; set; }

        /// <summary>
        /// Date of birth as yyyyMMdd text, e.g. 15 March 1995 gives "19950315"; empty means none
        /// chosen, which Submit rejects.
        /// </summary>
        string selectedDOB;
        public string SelectedDOB { get => selectedDOB; set { selectedDOB = value; NotifyPropertyChanged("SelectedDOB"); } }
        string selectedEducation;
        public string SelectedEducation { get => selectedEducation; set { selectedEducation = value; NotifyPropertyChanged("SelectedEducation"); } }
        string selectedGender;
        public string SelectedGender { get => selectedGender; set { selectedGender = value; NotifyPropertyChanged("SelectedGender"); } }
        string selectedFieldOfStudy;
        public string SelectedFieldOfStudy { get => selectedFieldOfStudy; set { selectedFieldOfStudy = value; NotifyPropertyChanged("SelectedFieldOfStudy"); } }

        bool fieldOfStudyVisible;
        public bool FieldOfStudyVisible { get => fieldOfStudyVisible; set { fieldOfStudyVisible = value; NotifyPropertyChanged("FieldOfStudyVisible"); } }

        string name="";
        public string Name { get => name; set { name = value; NotifyPropertyChanged("Name"); } }
        string emailId;
        public string EmailId { get => emailId; set { emailId = value; NotifyPropertyChanged("EmailId"); } }
        string pincode;
        public string Pincode { get => pincode; set { pincode = value; NotifyPropertyChanged("Pincode"); } }

        public AsyncCommand CountryViewCommand { get; }
        public AsyncCommand StateViewCommand { get; }
        public AsyncCommand CityViewCommand { get; }
        public AsyncCommand ChangeDOBCommand { get; }
        public AsyncCommand SubmitCommand { get; }

        /// <summary>
        /// Holds the country code and state ISO code that go with SelectedCountry and
        /// SelectedState; the state and city lookups receive them and Submit copies them into
        /// profileService.User.
        /// </summary>
        public Country SelectedData { get; set; }
        public EditProfileViewModel(bool visibility)
        {
            // Default for when no DOB is stored; ParseExact with the invariant culture reads
            // "19600101" as 1 January 1960.
            SelectedDOBInPicker = DateTime.ParseExact("19600101", "yyyyMMdd", CultureInfo.InvariantCulture);
            // Not awaited, so the copies below read profileService.User as it is at the moment the
            // constructor runs.
            StaticApi.profileService.GetProfileData();
            BackBVisible = visibility;
            FieldOfStudyVisible = false;
            StateVisible = false;
            CityVisible = false;
            CurrentState = LayoutState.Success;
            CurrentCityState = LayoutState.Success;
            SelectedData = new Country();
            // Placeholders: "Select" marks a picker with no choice, and Submit treats "Select" or
            // "" as a missing value.
            SelectedCountry = "Select";
            SelectedCity = "";
            SelectedState = "";
            SelectedDOB = "";
            SelectedEducation = "Select";
            SelectedGender = "Select";
            SelectedFieldOfStudy="Select";
            Name = "";
            EmailId = "";
            Pincode = "";
            User = new UserCred();
            Datas = new ObservableCollection<Country>();
            // Stores a freshly created, empty UserCred as JSON under "UserCred" in the application
            // properties; it is not filled from the profile.
            Application.Current.Properties["UserCred"] = JsonConvert.SerializeObject(User);
            // Each stored value is copied only when it is non-null and non-empty, so missing ones
            // keep the placeholders set above.
            if (profileService.User.Name!="" && profileService.User.Name!=null)
            {
                Name = profileService.User.Name;
            }
            if (profileService.User.EmailId!="" && profileService.User.EmailId!=null)
            {
                EmailId = profileService.User.EmailId;
            }
            if (profileService.User.Pincode!="" && profileService.User.Pincode!=null)
            {
                Pincode = profileService.User.Pincode;
            }
            // Country is restored only together with its code, because the state lookup needs
            // SelectedData.countryCode. State is restored only for India (any letter case) with
            // its ISO code, and then the city picker is shown even when no city is stored.
            if (profileService.User.Country!="" && profileService.User.Country!=null && profileService.User.countryCode!="" && profileService.User.countryCode!= null)
            {
                SelectedCountry = profileService.User.Country;
                SelectedData.countryCode = profileService.User.countryCode;
                if (profileService.User.Country.ToLower() == "india" && profileService.User.State!="" && profileService.User.State!=null && profileService.User.isoCode!="" && profileService.User.isoCode!=null)
                {                    
                        StateVisible = true;
                        SelectedState = profileService.User.State;
                        SelectedData.isoCode = profileService.User.isoCode;
                    CityVisible = true;
                        if (profileService.User.City!="" && profileService.User.City!=null)
                        {
                        CityVisible = true;
                        SelectedCity = profileService.User.City;
                        }
                   
                }

            }
            // Stored DOB must be in yyyyMMdd form; otherwise ParseExact throws FormatException,
            // which aborts the constructor.
            if (profileService.User.DOB!="" && profileService.User.DOB!= null)
            {
                SelectedDOB = profileService.User.DOB;
                SelectedDOBInPicker = DateTime.ParseExact(SelectedDOB, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            // Field of study is shown when one is stored, or when the education is one of the
            // three degree levels for which Submit requires it.
            if (profileService.User.Education!="" && profileService.User.Education!=null)
            {
                SelectedEducation = profileService.User.Education;
                
                if (profileService.User.FieldOfStudy!="" && profileService.User.FieldOfStudy!= null)
                {
                    FieldOfStudyVisible = true;
                    SelectedFieldOfStudy = profileService.User.FieldOfStudy;
                }
                else
                {
                    if (profileService.User.Education=="Bachelor's or Equivalent" || profileService.User.Education== "Master's or Equivalent Level" || profileService.User.Education== "Doctoral or Equivalent Level")
                    {
                        FieldOfStudyVisible = true;
                    }
                }
            }
            if (profileService.User.Gender!="" && profileService.User.Gender!=null)
            {
                SelectedGender = profileService.User.Gender;
            }
            CountryViewCommand = new AsyncCommand(CountryTapped);
            StateViewCommand = new AsyncCommand(StateTapped);
            CityViewCommand = new AsyncCommand(CityTapped);
            SubmitCommand = new AsyncCommand(Submit);
            ChangeDOBCommand = new AsyncCommand(ChangeDOB);
            // Recomputes state and city visibility from SelectedCountry and SelectedState,
            // overriding the flags set above; it contains no awaits, so it finishes synchronously
            // here.
            Visibility();
        }

        async Task ChangeDOB()
        {
            // Result is null when the popup closes without a date; otherwise it is a DateTime,
            // stored both for the picker and as yyyyMMdd text.
            var result = await Application.Current.MainPage.ShowPopupAsync(new DravaNia.Views.ContentViews.DatePicker());
            if (result != null)
            {
                SelectedDOBInPicker = (DateTime)result;
                SelectedDOB = SelectedDOBInPicker.ToString("yyyyMMdd");
            }
        }
        /// <summary>
        /// The state picker shows only when SelectedCountry is exactly "India" (case-sensitive,
        /// unlike the constructor's check), and the city picker shows only once a state is set. For
        /// example, "India" with SelectedState "" shows state but hides city.
        /// </summary>
        public async Task Visibility()
        {
            StateVisible = false;
            CityVisible = false;
            if (SelectedCountry == "India")
            {
                StateVisible = true;
                CityVisible = true;
                if (SelectedState=="")
                {
                    CityVisible = false;
                }
                else
                {
                    CityVisible = true;
                }
            }
            else
            {
                StateVisible = false;
           
                CityVisible = false;
            }
        }
        private async Task Submit()
        {
            // Form values go into profileService.User before any check, so the shared user object
            // holds the edits even when validation fails and nothing is sent.
            profileService.User.Name = Name;          
            profileService.User.EmailId = EmailId;
            profileService.User.Pincode = Pincode;
            profileService.User.Country = SelectedCountry;
            profileService.User.State = SelectedState;
            profileService.User.City = SelectedCity;
            profileService.User.countryCode = SelectedData.countryCode;
            profileService.User.isoCode = SelectedData.isoCode;
            profileService.User.DOB = SelectedDOB;
            profileService.User.Education = SelectedEducation;
            profileService.User.Gender = SelectedGender;
            // The placeholder "Select" is stored as an empty field of study.
            if (SelectedFieldOfStudy=="Select")
            {
                profileService.User.FieldOfStudy = "";
            }
            else
            {
                profileService.User.FieldOfStudy = SelectedFieldOfStudy;
            }
            // result becomes false only when a degree-level education has no field of study
            // chosen; other education levels need none.
            bool result = true;
            if (SelectedEducation=="Bachelor's or Equivalent" || SelectedEducation== "Master's or Equivalent Level" || SelectedEducation== "Doctoral or Equivalent Level")
            {
                if (SelectedFieldOfStudy=="Select")
                {
                    result = false;
                }
            }
            // Every required field must pass before any request. When one fails, the else-if chain
            // below alerts only the first failing field, in the order name, email, country, postal
            // code, DOB, education, gender, field of study.
            if (profileService.User.Name != "" && profileService.User.EmailId != "" && profileService.User.Country != "Select" &&
                profileService.User.Pincode != "" && profileService.User.Education != "Select" && profileService.User.Gender!="Select" && profileService.User.DOB!="" && result)
            {
                // Outside India state and city are not required, e.g. Country "Canada" with an
                // empty State goes straight to the update call.
                if (profileService.User.Country.ToLower() != "india")
                {
                    CurrentState = LayoutState.Loading;
                    var response = await StaticApi.ApiClient.CallAPI("/Profile/UpdateProfile", profileService.User);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // With BackBVisible the profile is reloaded and the page popped; without
                        // it the main page is replaced by a new MainShell and the stack popped to
                        // root.
                        if (BackBVisible)
                        {
                            await profileService.GetProfileData();
                            await NavigationHelper.PopAsync();
                        }
                        else
                        {
                            Application.Current.MainPage = new MainShell(true);
                            await NavigationHelper.PopToRootAsync();

                        }
                    }
                    else
                    {
                        // Any status other than OK gives a generic alert, and the user object
                        // keeps the edited values.
                        await Application.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                    }
                }
                else if (profileService.User.Country.ToLower() == "india" && profileService.User.State != "" && profileService.User.City != "")
                {
                    CurrentState = LayoutState.Loading;
                    var response = await StaticApi.ApiClient.CallAPI("/Profile/UpdateProfile", profileService.User);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        if (BackBVisible)
                        {
                            await profileService.GetProfileData();
                            await NavigationHelper.PopAsync();
                        }
                        else
                        {
                            Application.Current.MainPage = new MainShell(true);
                            await NavigationHelper.PopToRootAsync();

                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Something went wrong", "OK");
                    }
                }
                else if (profileService.User.State == "")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please select state name", "OK");
                }
                else if (profileService.User.City == "")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please select city name", "OK");
                }
            }
            else if (profileService.User.Name == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter name", "OK");
            }
            else if (profileService.User.EmailId == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter email id", "OK");
            }
            else if (profileService.User.Country == "Select")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please select country name", "OK");
            }
            else if (profileService.User.Pincode == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter postal code", "OK");
            }
            else if (profileService.User.DOB == "")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please choose DOB", "OK");
            }
            else if (profileService.User.Education == "Select")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please choose education level", "OK");
            }
            else if (profileService.User.Gender == "Select")
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please choose gender", "OK");
            }
            else if (result == false)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please choose field of study", "OK");
            }
            // Reached on every path, so the loading layout is cleared after success, a failed call
            // or a validation alert.
            CurrentState = LayoutState.Success;
        }
        /// <summary>
        /// Each lookup level receives the codes chosen at the levels above it: country none, state
        /// the country code, city the country code and state ISO code. Each popup also receives
        /// this view model.
        /// </summary>
        private async Task CountryTapped()
        {
            await NavigationHelper.PushAsync(new LocationPopup(this));
        }
        private async Task StateTapped()
        {
            await NavigationHelper.PushAsync(new LocationPopup(this, SelectedData.countryCode));
        }
        private async Task CityTapped()
        {
            await NavigationHelper.PushAsync(new LocationPopup(this, SelectedData.countryCode, SelectedData.isoCode));
        }
    }
}
