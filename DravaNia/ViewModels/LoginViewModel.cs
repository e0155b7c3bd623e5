/*
 * Drives a registration screen for a user already signed in through Firebase Auth. It builds a
 * UserCred from the JSON saved under "UserCred" in the application properties, takes the email
 * from the signed-in account and the referral code from the constructor argument, and exposes
 * commands for the view. The referral code is checked against the /Profile/CheckReferral endpoint,
 * and the result in IsRefereeValid gates profile creation. The country picker reads the fixed
 * Countries list, and each pick copies a name and dialing code into User. Continue posts User to
 * /Profile/CreateProfile and, on an OK status, names the Firebase profile, saves User back under
 * the same key and replaces the main page with the profile editor.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.FirebaseAuth;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using DravaNia.Helpers;
using DravaNia.Models;
using DravaNia.Views.Profile;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Bindable state and commands for the screen. Each property setter calls the inherited
    /// NotifyPropertyChanged with the property's name as a literal string, so renaming a property
    /// means changing that string too.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Text shown about the referral code's owner. It is set from the server's answer, or to a
        /// single space when no code is given, and it keeps its old text when a check fails.
        /// </summary>
        private string refUser;
        /// <summary>
        /// True while a referral check is under way. The constructor sets it true before the first
        /// check starts, and each branch of RefereeNameValidation that runs to its end sets it
        /// false.
        /// </summary>
        private bool isRefApiRunning;
        /// <summary>
        /// Gate read by Continue. It starts true and is changed only by RefereeNameValidation.
        /// </summary>
        private bool isRefereeValid;
        /// <summary>
        /// Shows the country list when true. The change-country command sets it, and a selection
        /// clears it.
        /// </summary>
        private bool isCountryEnabled;
        /// <summary>
        /// Name shown for the chosen country. It starts as "India" even when the stored User holds
        /// another country, and keeps that value until the user picks one.
        /// </summary>
        private string selectedCountry;
        /// <summary>
        /// Filled by GetData during construction. Its setter raises no change notification, so the
        /// view sees the collection assigned while the constructor runs.
        /// </summary>
        public ObservableCollection<Country> Countries { get; set; }
        /// <summary>
        /// The record that is posted to CreateProfile and saved under "UserCred". The constructor
        /// first sets it to an empty UserCred, then replaces it with the stored one when one
        /// exists.
        /// </summary>
        public UserCred User { get; set; }

        /// <summary>
        /// Getter-only and built partway through the constructor, so they stay null if construction
        /// throws before they are assigned.
        /// </summary>
        public AsyncCommand RefereeValidationCommand { get; }
        public AsyncCommand ContinueCommand { get; }
        public string RefUser
        {
            get => refUser;
            set
            {
                refUser = value;
                NotifyPropertyChanged("RefUser");
            }
        }

        public bool IsRefApiRunning
        {
            get => isRefApiRunning;
            set
            {
                isRefApiRunning = value;
                NotifyPropertyChanged("IsRefApiRunning");
            }
        }
        public bool IsRefereeValid
        {
            get => isRefereeValid;
            set
            {
                isRefereeValid = value;
                NotifyPropertyChanged("IsRefereeValid");
            }
        }
        public bool IsCountryEnabled
        {
            get => isCountryEnabled;
            set
            {
                isCountryEnabled = value;
                NotifyPropertyChanged("IsCountryEnabled");
            }
        }
        public string SelectedCountry
        { 
            get => selectedCountry;
            set
            {
                selectedCountry = value;
                NotifyPropertyChanged("SelectedCountry");
            }
        }

        /// <summary>
        /// Copy of the stored User's country, taken at construction. Later picks update
        /// User.Country and SelectedCountry but not this property.
        /// </summary>
        public string Country { get; set; }
        /// <summary>
        /// Only opens the country list; the choice itself arrives through CountrySelectedCommand.
        /// </summary>
        public AsyncCommand Change_Country_Command { get; }
        /// <summary>
        /// Plain Command whose parameter is the picked item, handed on to
        /// CountryCollection_SelectionChanged. That method has no await, so it completes within the
        /// command call.
        /// </summary>
        public Command CountrySelectedCommand { get; }
        public LoginViewModel(string refid)
	    {
            try
            {
                // Clears the Firebase display name without awaiting. Within this class, only a
                // successful Continue sets the name again, using User.Name.
                CrossFirebaseAuth.Current.Instance.CurrentUser.UpdateProfileAsync(new UserProfileChangeRequest()
                {
                    DisplayName = ""
                });
                // Shows the content layout rather than the loading one; Continue switches between
                // the two.
                CurrentState = LayoutState.Success;
                IsCountryEnabled = false;
                User = new UserCred();

                // Reads the credentials stored under "UserCred" in the application properties; with
                // none stored, User stays the empty one made above.
                if ((Application.Current.Properties).TryGetValue("UserCred", out var storedCred))
                {
                    User = JsonConvert.DeserializeObject<UserCred>(storedCred.ToString());
                }
                // The signed-in account's email replaces whatever email the stored record held.
                User.EmailId = CrossFirebaseAuth.Current.Instance.CurrentUser.Email;
                Country = User.Country;
                // Both flags start true. The check below sets the running flag false when it is
                // done, and validity stays true unless a non-empty code fails.
                IsRefApiRunning = true;
                IsRefereeValid = true;
                ContinueCommand = new AsyncCommand(Continue);
                RefereeValidationCommand = new AsyncCommand(RefereeNameValidation);
                CountrySelectedCommand = new Command((parameter) =>
                {
                    CountryCollection_SelectionChanged(parameter);
                });
                Change_Country_Command = new AsyncCommand(Change_Country_Tapped);
                // Only the displayed name defaults here. User.Country and User.CountryCode keep
                // their stored values until a pick is made.
                SelectedCountry = "India";
                // Overwrites any stored referral code with the argument, so the check below tests
                // the code this page was opened with.
                User.ReferralCode = refid;
                // Started without awaiting. The constructor goes on to GetData while the request
                // is pending, and the flags change when the response arrives. An empty code
                // finishes before the constructor continues, since that branch never awaits.
                RefereeNameValidation();
                // GetData has no await, so the list is filled before the constructor returns.
                GetData();
            }
            catch (Exception)
            {

            }            
        }

        /// <summary>
        /// Marked async but with no await, so it runs synchronously and returns a completed task.
        /// </summary>
        private async Task Change_Country_Tapped()
        {
            IsCountryEnabled = true;
        }

        /// <summary>
        /// Expects a Country. The name and code are copied into User so that both reach
        /// CreateProfile; for example, picking Canada gives SelectedCountry "Canada" and
        /// CountryCode "+1". Hiding the list last closes the picker after every pick.
        /// </summary>
        private async Task CountryCollection_SelectionChanged(object obj)
        {
            Country country = obj as Country;
            SelectedCountry = country.Name;
            User.Country = SelectedCountry;
            User.CountryCode = country.Code;
            IsCountryEnabled = false;
        }

        /// <summary>
        /// Handler for the Continue button. The loading layout shows for the whole call, and
        /// Success is restored at the end of every path that returns normally. A non-OK answer from
        /// CreateProfile shows no alert and leaves the page as it is.
        /// </summary>
        private async Task Continue()
        {
            CurrentState = LayoutState.Loading;
            // The conditions are evaluated left to right, so an empty or null name never reaches
            // Char.IsLetter.
            if (!string.IsNullOrEmpty(User.Name) &&  Char.IsLetter(User.Name, 0) && IsRefereeValid)
            {
                // Sends the whole User, including the email, referral code, country and dialing
                // code gathered earlier.
                HttpResponseMessage response = await StaticApi.ApiClient.CallAPI("/Profile/CreateProfile", User);
                response.Content.ToString();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // Set before User is serialized, so the saved record carries the registered
                    // flag.
                    User.RegStatus = true;
                    // Gives the Firebase profile the entered name, replacing the empty one set at
                    // construction.
                    await CrossFirebaseAuth.Current.Instance.CurrentUser.UpdateProfileAsync(new UserProfileChangeRequest()
                    {
                        DisplayName = User.Name
                    });
                    (Application.Current.Properties)["UserCred"] = JsonConvert.SerializeObject(User);
                    // The properties entry written just above uses the same key the constructor
                    // reads, so a later LoginViewModel starts from this record. The main page is
                    // then replaced by a new navigation stack rooted at the profile editor.
                    Application.Current.MainPage = new NavigationPage(new EditProfilePage(false));
                    await NavigationHelper.PopToRootAsync();
                }
            }
            else if (!IsRefereeValid)
            {
                // Referral problems are reported before name problems, because the branches are
                // tried in order; an invalid code with an empty name shows only this alert.
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter a refferal code", "OK");
            }
            else if (string.IsNullOrEmpty(User.Name))
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter a name.", "OK");
            }
            else if(User.Name != "")
            {
                // Reached when the name is non-empty but its first character is not a letter, for
                // example " Ann" or "9lives".
                await Application.Current.MainPage.DisplayAlert("Alert", "First letter cannot be blank in name.", "OK");
            }
            CurrentState = LayoutState.Success;
        }

        /// <summary>
        /// Checks User.ReferralCode with the server and sets IsRefereeValid, RefUser and
        /// IsRefApiRunning from the outcome. An empty code needs no call and counts as valid.
        /// </summary>
        private async Task RefereeNameValidation()
        {
            // Only the empty string takes the else branch. Any other value, including whitespace,
            // is sent to the server.
            if (User.ReferralCode != "")
            {
                IsRefApiRunning = true;

                // The code is wrapped in a SingleItem to form the request body.
                HttpResponseMessage response = await StaticApi.ApiClient.CallAPI("/Profile/CheckReferral", new SingleItem<string>(User.ReferralCode));
                // A code the server could not check (a non-OK status) counts as unknown.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The body is read as a string naming the code's owner. An empty string is
                    // treated as an unknown code.
                    var result = await response.Content.ReadAsAsync<string>();
                    if (result != "")
                    {
                        IsRefereeValid = true;
                        // For an answer "X", the label reads "The referral id belongs to: X".
                        RefUser = "The referral id belongs to: " + result;
                    }
                    else
                    {
                        // RefUser keeps its previous text here, so a label left by an earlier
                        // valid code can stay visible.
                        IsRefereeValid = false;
                    }

                }
                else
                {
                    IsRefereeValid = false;
                }
                // Set after the answer is handled, on both the OK and the non-OK path.
                IsRefApiRunning = false;
            }
            else
            {
                IsRefApiRunning = false;
                IsRefereeValid = true;
                // A single space rather than empty text, which replaces any owner label left by an
                // earlier check.
                RefUser = " ";
            }



        }
        /// <summary>
        /// Builds the fixed dialing-code list used by the country picker. It is async void with no
        /// await, so it runs to the end synchronously when the constructor calls it.
        /// </summary>
        private async void GetData()
        {
            // Each entry pairs a display name with a dialing code held as text. Some codes are
            // shared, such as "+1" for Canada and the United States, and some contain a space,
            // such as "+1 684". India is placed first, matching the default SelectedCountry.
            Countries = new ObservableCollection<Country>
            {
                new Country { Code="+91",Name="India",  },
                new Country { Code="+7 840",Name="Abkhazia",  },
                new Country { Code="+93",Name="Afghanistan",  },
                new Country { Code="+355",Name="Albania", },
                new Country { Code="+213",Name="Algeria",  },
                new Country { Code="+1 684",Name="American Samoa",  },
                new Country { Code="+376",Name="Andorra",  },
new Country { Code="+244",Name="Angola",  },
new Country { Code="+1 264",Name="Anguilla",  },
new Country { Code="+1 268",Name="Antigua and Barbuda",  },
new Country { Code="+54",Name="Argentina",  },
new Country { Code="+374",Name="Armenia",  },
new Country { Code="+297",Name="Aruba",  },
new Country { Code="+247",Name="Ascension",  },
new Country { Code="+61",Name="Australia",  },
new Country { Code="+672",Name="Australian External Territories",  },
new Country { Code="+43",Name="Austria",  },
new Country { Code="+994",Name="Azerbaijan",  },
new Country { Code="+1 242",Name="Bahamas",  },
new Country { Code="+973",Name="Bahrain",  },
new Country { Code="+880",Name="Bangladesh",  },
new Country { Code="+1 246",Name="Barbados",  },
new Country { Code="+1 268",Name="Barbuda",  },
new Country { Code="+375",Name="Belarus",  },
new Country { Code="+32",Name="Belgium",  },
new Country { Code="+501",Name="Belize",  },
new Country { Code="+229",Name="Benin",  },
new Country { Code="+1 441",Name="Bermuda",  },
new Country { Code="+975",Name="Bhutan",  },
new Country { Code="+591",Name="Bolivia",  },
new Country { Code="+387",Name="Bosnia and Herzegovina",  },
new Country { Code="+267",Name="Botswana",  },
new Country { Code="+55",Name="Brazil",  },
new Country { Code="+246",Name="British Indian Ocean Territory",  },
new Country { Code="+1 284",Name="British Virgin Islands",  },
new Country { Code="+673",Name="Brunei",  },
new Country { Code="+359",Name="Bulgaria",  },
new Country { Code="+226",Name="Burkina Faso",  },
new Country { Code="+257",Name="Burundi",  },
new Country { Code="+855",Name="Cambodia",  },
new Country { Code="+237",Name="Cameroon",  },
new Country { Code="+1",Name="Canada",  },
new Country { Code="+238",Name="Cape Verde",  },
new Country { Code="+1 345",Name="Cayman Islands",  },
new Country { Code="+236",Name="Central African Republic",  },
new Country { Code="+235",Name="Chad",  },
                new Country { Code="+56",Name="Chile",  },
new Country { Code="+86",Name="China",  },
new Country { Code="+61",Name="Christmas Island",  },
new Country { Code="+61",Name="Cocos-Keeling Islands",  },
new Country { Code="+57",Name="Colombia",  },
new Country { Code="+269",Name="Comoros",  },
new Country { Code="+242",Name="Congo",  },
new Country { Code="+243",Name="Congo, Dem. Rep. of (Zaire)",  },
new Country { Code="+682",Name="Cook Islands",  },
new Country { Code="+506",Name="Costa Rica",  },
new Country { Code="+385",Name="Croatia",  },
new Country { Code="+53",Name="Cuba",  },
new Country { Code="+599",Name="Curacao",  },
new Country { Code="+357",Name="Cyprus",  },
new Country { Code="+420",Name="Czech Republic",  },
new Country { Code="+45",Name="Denmark",  },
new Country { Code="+246",Name="Diego Garcia",  },
new Country { Code="+253",Name="Djibouti",  },
new Country { Code="+1 767",Name="Dominica",  },
new Country { Code="+1 809",Name="Dominican Republic",  },
new Country { Code="+670",Name="East Timor",  },
new Country { Code="+56",Name="Easter Island",  },
new Country { Code="+593",Name="Ecuador",  },
new Country { Code="+20",Name="Egypt",  },
new Country { Code="+503",Name="El Salvador",  },
new Country { Code="+240",Name="Equatorial Guinea",  },
new Country { Code="+291",Name="Eritrea",  },
new Country { Code="+372",Name="Estonia",  },
new Country { Code="+251",Name="Ethiopia",  },
new Country { Code="+500",Name="Falkland Islands",  },
new Country { Code="+298",Name="Faroe Islands",  },
new Country { Code="+679",Name="Fiji",  },
new Country { Code="+358",Name="Finland",  },
new Country { Code="+33",Name="France",  },
new Country { Code="+596",Name="French Antilles",  },
new Country { Code="+594",Name="French Guiana",  },
new Country { Code="+689",Name="French Polynesia",  },
new Country { Code="+241",Name="Gabon",  },
new Country { Code="+220",Name="Gambia",  },
new Country { Code="+995",Name="Georgia",  },
new Country { Code="+49",Name="Germany",  },
new Country { Code="+233",Name="Ghana",  },
new Country { Code="+350",Name="Gibraltar",  },
                new Country { Code="+30",Name="Greece",  },
new Country { Code="+299",Name="Greenland",  },
new Country { Code="+1 473",Name="Grenada",  },
new Country { Code="+590",Name="Guadeloupe",  },
new Country { Code="+1 671",Name="Guam",  },
new Country { Code="+502",Name="Guatemala",  },
new Country { Code="+224",Name="Guinea",  },
new Country { Code="+245",Name="Guinea-Bissau",  },
new Country { Code="+592",Name="Guyana",  },
new Country { Code="+509",Name="Haiti",  },
new Country { Code="+504",Name="Honduras",  },
new Country { Code="+852",Name="Hong Kong SAR China",  },
new Country { Code="+36",Name="Hungary",  },
new Country { Code="+354",Name="Iceland",  },
new Country { Code="+91",Name="India",  },
new Country { Code="+62",Name="Indonesia",  },
new Country { Code="+98",Name="Iran",  },
new Country { Code="+964",Name="Iraq",  },
new Country { Code="+353",Name="Ireland",  },
new Country { Code="+972",Name="Israel",  },
new Country { Code="+39",Name="Italy",  },
new Country { Code="+225",Name="Ivory Coast",  },
new Country { Code="+1 876",Name="Jamaica",  },
new Country { Code="+81",Name="Japan",  },
new Country { Code="+962",Name="Jordan",  },
new Country { Code="+7 7",Name="Kazakhstan",  },
new Country { Code="+254",Name="Kenya",  },
new Country { Code="+686",Name="Kiribati",  },
new Country { Code="+965",Name="Kuwait",  },
new Country { Code="+996",Name="Kyrgyzstan",  },
new Country { Code="+856",Name="Laos",  },
new Country { Code="+371",Name="Latvia",  },
new Country { Code="+961",Name="Lebanon",  },
new Country { Code="+266",Name="Lesotho",  },
new Country { Code="+231",Name="Liberia",  },
new Country { Code="+218",Name="Libya",  },
new Country { Code="+423",Name="Liechtenstein",  },
new Country { Code="+370",Name="Lithuania",  },
new Country { Code="+352",Name="Luxembourg",  },
new Country { Code="+853",Name="Macau SAR China",  },
new Country { Code="+389",Name="Macedonia",  },
new Country { Code="+261",Name="Madagascar",  },
new Country { Code="+265",Name="Malawi",  },
new Country { Code="+60",Name="Malaysia",  },
new Country { Code="+960",Name="Maldives",  },
new Country { Code="+223",Name="Mali",  },
new Country { Code="+356",Name="Malta",  },
new Country { Code="+692",Name="Marshall Islands",  },
new Country { Code="+596",Name="Martinique",  },
new Country { Code="+222",Name="Mauritania",  },
new Country { Code="+230",Name="Mauritius",  },
new Country { Code="+262",Name="Mayotte",  },
new Country { Code="+52",Name="Mexico",  },
new Country { Code="+691",Name="Micronesia",  },
new Country { Code="+1 808",Name="Midway Island",  },
new Country { Code="+373",Name="Moldova",  },
new Country { Code="+377",Name="Monaco",  },
new Country { Code="+976",Name="Mongolia",  },
new Country { Code="+382",Name="Montenegro",  },
new Country { Code="+1664",Name="Montserrat",  },
new Country { Code="+212",Name="Morocco",  },
new Country { Code="+95",Name="Myanmar",  },
new Country { Code="+264",Name="Namibia",  },
new Country { Code="+674",Name="Nauru",  },
new Country { Code="+977",Name="Nepal",  },
new Country { Code="+31",Name="Netherlands",  },
new Country { Code="+599",Name="Netherlands Antilles",  },
new Country { Code="+1 869",Name="Nevis",  },
new Country { Code="+687",Name="New Caledonia",  },
new Country { Code="+64",Name="New Zealand",  },
new Country { Code="+505",Name="Nicaragua",  },
new Country { Code="+227",Name="Niger",  },
new Country { Code="+234",Name="Nigeria",  },
new Country { Code="+683",Name="Niue",  },
new Country { Code="+672",Name="Norfolk Island",  },
new Country { Code="+850",Name="North Korea",  },
new Country { Code="+1 670",Name="Northern Mariana Islands",  },
new Country { Code="+47",Name="Norway",  },
new Country { Code="+968",Name="Oman",  },
new Country { Code="+92",Name="Pakistan",  },
new Country { Code="+680",Name="Palau",  },
new Country { Code="+970",Name="Palestinian Territory",  },
new Country { Code="+507",Name="Panama",  },
new Country { Code="+675",Name="Papua New Guinea",  },
new Country { Code="+595",Name="Paraguay",  },
new Country { Code="+51",Name="Peru",  },
new Country { Code="+63",Name="Philippines",  },
new Country { Code="+48",Name="Poland",  },
new Country { Code="+351",Name="Portugal",  },
new Country { Code="+1 787",Name="Puerto Rico",  },
new Country { Code="+974",Name="Qatar",  },
new Country { Code="+262",Name="Reunion",  },
new Country { Code="+40",Name="Romania",  },
new Country { Code="+7",Name="Russia",  },
new Country { Code="+250",Name="Rwanda",  },
new Country { Code="+685",Name="Samoa",  },
new Country { Code="+378",Name="San Marino",  },
new Country { Code="+966",Name="Saudi Arabia",  },
new Country { Code="+221",Name="Senegal",  },
new Country { Code="+381",Name="Serbia",  },
new Country { Code="+248",Name="Seychelles",  },
new Country { Code="+232",Name="Sierra Leone",  },
new Country { Code="+65",Name="Singapore",  },
new Country { Code="+421",Name="Slovakia",  },
new Country { Code="+386",Name="Slovenia",  },
new Country { Code="+677",Name="Solomon Islands",  },
new Country { Code="+27",Name="South Africa",  },
new Country { Code="+500",Name="South Georgia and the South Sandwich Islands",  },
new Country { Code="+82",Name="South Korea",  },
new Country { Code="+34",Name="Spain",  },
new Country { Code="+94",Name="Sri Lanka",  },
new Country { Code="+249",Name="Sudan",  },
new Country { Code="+597",Name="Suriname",  },
new Country { Code="+268",Name="Swaziland",  },
new Country { Code="+46",Name="Sweden",  },
new Country { Code="+41",Name="Switzerland",  },
new Country { Code="+963",Name="Syria",  },
new Country { Code="+886",Name="Taiwan",  },
new Country { Code="+992",Name="Tajikistan",  },
new Country { Code="+255",Name="Tanzania",  },
new Country { Code="+66",Name="Thailand",  },
new Country { Code="+670",Name="Timor Leste",  },
new Country { Code="+228",Name="Togo",  },
new Country { Code="+690",Name="Tokelau",  },
new Country { Code="+676",Name="Tonga",  },
new Country { Code="+1 868",Name="Trinidad and Tobago",  },
new Country { Code="+216",Name="Tunisia",  },
new Country { Code="+90",Name="Turkey",  },
new Country { Code="+993",Name="Turkmenistan",  },
new Country { Code="+1 649",Name="Turks and Caicos Islands",  },
new Country { Code="+688",Name="Tuvalu",  },
new Country { Code="+1 340",Name="U.S. Virgin Islands",  },
new Country { Code="+256",Name="Uganda",  },
new Country { Code="+380",Name="Ukraine",  },
new Country { Code="+971",Name="United Arab Emirates",  },
new Country { Code="+44",Name="United Kingdom",  },
new Country { Code="+1",Name="United States",  },
new Country { Code="+598",Name="Uruguay",  },
new Country { Code="+998",Name="Uzbekistan",  },
new Country { Code="+678",Name="Vanuatu",  },
new Country { Code="+58",Name="Venezuela",  },
new Country { Code="+84",Name="Vietnam",  },
new Country { Code="+1 808",Name="Wake Island",  },
new Country { Code="+681",Name="Wallis and Futuna",  },
new Country { Code="+967",Name="Yemen",  },
new Country { Code="+260",Name="Zambia",  },
new Country { Code="+255",Name="Zanzibar",  },
new Country { Code="+263",Name="Zimbabwe",  },

            };
        }
    }
}
