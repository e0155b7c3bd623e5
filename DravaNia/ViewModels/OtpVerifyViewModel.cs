/*
 * Runs the phone-number sign-in screen, from picking a country through to replacing the app's main
 * page once Firebase sign-in succeeds. SignInCommand runs SendOTP, which asks the backend whether
 * the full number belongs to an existing user and then asks Firebase to verify it. When Firebase
 * returns a credential at once, SendOTP calls Continue with it; otherwise the user types the code
 * and ContinueCommand calls Continue, which builds a credential from the stored
 * verificationResult. Continue stores the Firebase uid, token and phone number in user, saves it
 * to the app properties, and CheckFirstTimer then switches to MainShell.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Plugin.FirebaseAuth;
using DravaNia.Models;
using Newtonsoft.Json;
using DravaNia.Views.AuthPages;
using DravaNia.Views;
using DravaNia.Helpers;

namespace DravaNia.ViewModels
{
    /// <summary>
    /// Bound by the OTP sign-in view; shared state between the methods is user, verificationResult
    /// and the SelectedCountry value.
    /// </summary>
    public class OtpVerifyViewModel:BaseViewModel
    {
        /// <summary>
        /// Filled once by GetData from the constructor and not replaced later; India is listed
        /// first and again in its alphabetical place.
        /// </summary>
        public ObservableCollection<Country> Countries { get; set; }

        /// <summary>
        /// Backing field for IsEnabled; it starts false and only the IsEnabled setter changes it.
        /// </summary>
        private Boolean isEnabled;

        /// <summary>
        /// True while the country list is shown: Change_Country_Tapped sets it and a country pick
        /// clears it.
        /// </summary>
        private bool isCountryEnabled;

        //Deeplink Referral ID
        private string RefID;

        /// <summary>
        /// Backing field for OtpState; the constructor sets it to Success and nothing else in this
        /// class changes it.
        /// </summary>
        private LayoutState otpState { get; set; }

        /// <summary>
        /// Holds the literal "Select" until a country is picked; SendOTP treats that exact text as
        /// "no country chosen".
        /// </summary>
        private string selectedCountry;

        /// <summary>
        /// Starts with an empty CountryCode and gains Country and CountryCode from the picker;
        /// after sign-in Continue fills in UserId and Token, replaces PhoneNumber, then serializes
        /// it.
        /// </summary>
        public UserCred user { get; set; }

        /// <summary>
        /// Written by each SendOTP call, so a resend replaces it and Continue uses the verification
        /// id of the latest send; it stays null until the first send.
        /// </summary>
        PhoneNumberVerificationResult verificationResult { get; set; }

        public AsyncCommand SignInCommand { get; }

        /// <summary>
        /// Calls Continue with no credential, so the typed-OTP path is taken.
        /// </summary>
        public AsyncCommand ContinueCommand { get; }

        /// <summary>
        /// The command parameter is the picked item and is handed straight to
        /// CountryCollection_SelectionChanged, which expects a Country.
        /// </summary>
        public Command CountrySelectedCommand { get; }

        /// <summary>
        /// Opens the country list by setting IsCountryEnabled.
        /// </summary>
        public AsyncCommand Change_Country_Command { get; }

        private bool isOTPSent;
        public OtpVerifyViewModel(string deeplink)
        {
            IsCountryEnabled = false;
            RefID = deeplink;
            OtpState = LayoutState.Success;
            user = new UserCred();
            // An empty code, rather than null, so concatenating it with the phone number never
            // yields the text of a missing value.
            user.CountryCode = "";
            //Set whether OTP has been sent
            IsOTPSent = false;
            // A press of the sign-in button sends the code or, after a first send, sends it again.
            SignInCommand = new AsyncCommand(() => SendOTP());

            ContinueCommand = new AsyncCommand(() => Continue());

            CountrySelectedCommand = new Command((parameter) => CountryCollection_SelectionChanged(parameter));

            Change_Country_Command = new AsyncCommand(Change_Country_Tapped);

            // Must match the sentinel SendOTP checks; changing one without the other lets SendOTP
            // run with no country code.
            SelectedCountry = "Select";

            // Continue treats the empty string as "no code entered" and shows an alert instead of
            // signing in.
            OTP = "";
            // GetData contains no await, so it runs to completion here and Countries is filled
            // before the constructor returns.
            GetData();
        }

        /// <summary>
        /// Has no await, so it completes synchronously; it only shows the country list.
        /// </summary>
        private async Task Change_Country_Tapped()
        {
            IsCountryEnabled = true;
        }

        /// <summary>
        /// In this class, SelectedCountry and user.CountryCode change together only here, so
        /// passing SendOTP's "Select" check means a code has been set. A parameter that is not a
        /// Country makes country null, and the next line throws.
        /// </summary>
        private async Task CountryCollection_SelectionChanged(Object obj)
        {
            var country = obj as Country;
            // Example: picking the first India entry sets SelectedCountry and user.Country to
            // "India" and user.CountryCode to "+91", then hides the list.
            SelectedCountry = country.Name;
            user.Country = SelectedCountry;
            user.CountryCode = country.Code;
            IsCountryEnabled = false;
        }

        /// <summary>
        /// Plain auto-property with no change notice; the view writes the typed code here and
        /// Continue reads it.
        /// </summary>
        public string OTP { get; set; }

        /// <summary>
        /// This setter, like those of the other wrapped properties below, raises the change notice
        /// on every assignment, even when the value is unchanged.
        /// </summary>
        public Boolean IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        public bool IsCountryEnabled
        {
            get
            {
                return isCountryEnabled;
            }
            set
            {
                isCountryEnabled = value;
                NotifyPropertyChanged("IsCountryEnabled");
            }
        }

        public string SelectedCountry
        {
            get
            {
                return selectedCountry;
            }
            set
            {
                selectedCountry = value;
                NotifyPropertyChanged("SelectedCountry");
            }
        }

        /// <summary>
        /// Set true by SendOTP after each send and never reset to false in this class.
        /// </summary>
        public bool IsOTPSent
        {
            get
            {
                return isOTPSent;
            }
            set
            {
                isOTPSent = value;
                NotifyPropertyChanged("IsOTPSent");
            }
        }

        /// <summary>
        /// The LayoutState the view binds to; it stays at Success as set in the constructor.
        /// </summary>
        public LayoutState OtpState
        {
            get
            {
                return otpState;
            }
            set
            {
                otpState = value;
                NotifyPropertyChanged("OtpState");
            }
        }

        /// <summary>
        /// Checks run in a fixed order: country chosen, number known to the backend, number not
        /// empty, then the Firebase send. Because the backend check comes before the empty-number
        /// check, an empty number still reaches the backend as the country code alone.
        /// </summary>
        public async Task SendOTP()
        {
            try
            {
                if (SelectedCountry != "Select")
                {
                    // The number sent is code plus digits with nothing in between: "+91" and
                    // "12345" give "+9112345", and a code such as "+1 684" keeps its inner space.
                    // The response body is read as a single boolean.
                    bool userExists = await (await StaticApi.ApiClient.CallAPI("Home/CheckUserExist", new { PhoneNumber = user.CountryCode + user.PhoneNumber })).Content.ReadAsAsync<Boolean>();
                    if (userExists)
                    {
                        if (user.PhoneNumber != "")
                        {
                            // Firebase may either send an SMS or hand back a credential directly;
                            // the result is kept so that Continue can use its VerificationId when
                            // the user types the code.
                            verificationResult = await CrossFirebaseAuth.Current.PhoneAuthProvider.VerifyPhoneNumberAsync(user.CountryCode + user.PhoneNumber);
                            if (verificationResult.Credential != null)
                            {
                                // With a ready credential, the typed-OTP step is skipped and
                                // sign-in happens right away.
                                await Continue(verificationResult.Credential);
                            }

                            // Set after every send, a resend too. It runs after Continue, so it is
                            // still set when sign-in already happened.
                            IsOTPSent = true;
                        }
                        else
                        {
                            // Only the exact empty string is caught here; the number was already
                            // sent to the backend above.
                            await Application.Current.MainPage.DisplayAlert("Alert", "Please enter phone number", "OK");
                        }
                    }
                    else
                    {
                        // A number the backend does not know cannot sign in here; the user is sent
                        // to email sign-in instead.
                        await Application.Current.MainPage.DisplayAlert("Alert", "OTP login is not available for new users. Please use Email sign in.", "OK");
                        // The whole main page is replaced by a new navigation stack rooted at the
                        // email page, and RefID is passed on so the referral id is kept.
                        Application.Current.MainPage = new NavigationPage(new EmailSigninPage(RefID));
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                    }
                }
                else
                {
                    // No backend or Firebase call is made until a country is picked.
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please select country", "OK");
                }
            }
            catch (Exception ex)
            {
                // Backend, network and Firebase failures all end here with their raw message, and
                // IsOTPSent is left unchanged.
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "ok");
            }
        }

        /// <summary>
        /// Reads the signed-in user's display name before navigating; if CurrentUser is null that
        /// read throws, the empty catch swallows it, and the page stays as it is with no message.
        /// </summary>
        public async Task CheckFirstTimer()
        {
            try
            {
                var username = CrossFirebaseAuth.Current.Instance.CurrentUser.DisplayName;

                // Replacing MainPage drops the sign-in pages from the stack; RefID is passed on to
                // the shell.
                Application.Current.MainPage = new MainShell(RefID);
                await Application.Current.MainPage.Navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Two ways in: SendOTP passes a credential Firebase already supplied, or ContinueCommand
        /// passes none, and the typed OTP is used with the stored verification id.
        /// </summary>
        public async Task Continue(IPhoneAuthCredential cred = null)
        {
            // A supplied credential is enough even when OTP is still empty.
            if (OTP != "" || cred != null)
            {
                try
                {
                    IPhoneAuthCredential credential;
                    // A supplied credential takes precedence; the typed OTP is ignored in that
                    // case.
                    if (cred != null)
                        credential = cred;
                    else
                    credential = CrossFirebaseAuth.Current.PhoneAuthProvider.
                                                          GetCredential(verificationResult.VerificationId, OTP);
                    // When no code was ever sent, verificationResult is null and the GetCredential
                    // call above throws before this line; the catch then shows that exception's
                    // message.
                    var auth = await CrossFirebaseAuth.Current.Instance.
                                                       SignInWithCredentialAsync(credential);
                    // Read only after sign-in completes, so CurrentUser refers to the account just
                    // signed in.
                    user.UserId = CrossFirebaseAuth.Current.Instance.CurrentUser.Uid;

                    // forceRefresh: true makes Firebase issue a fresh ID token instead of
                    // returning a cached one.
                    var refreshedIdToken = await CrossFirebaseAuth.Current.Instance.CurrentUser.GetIdTokenAsync(forceRefresh: true);
                    user.Token = refreshedIdToken;
                    // Overwrites the typed number with the one Firebase holds for the account.
                    user.PhoneNumber = CrossFirebaseAuth.Current.Instance.CurrentUser.PhoneNumber;
                    // The API client carries the new token from here on, before the user is saved
                    // and the app navigates.
                    StaticApi.ApiClient.SetToken(user.Token);

                    // The user, including the token, is stored as JSON under the "UserCred" key,
                    // replacing any earlier value.
                    Application.Current.Properties["UserCred"] = JsonConvert.SerializeObject(user);
                    // Runs only after the token and user are stored, so MainShell starts once both
                    // are in place.
                    await CheckFirstTimer();
                }
                catch (Exception ex)
                {
                    // Errors are told apart only by their exact message text, so a change in that
                    // wording falls through. Any other sign-in error shows its message, as
                    // SendOTP does.
                    if (ex.Message == "The sms verification code used to create the phone auth credential is invalid. Please resend the verification code sms and be sure use the verification code provided by the user.")
                    {
                        await Application.Current.MainPage.DisplayAlert("Incorrect OTP", "Please enter correct OTP and try again.", "OK");
                    }
                    else if (ex.Message == "The sms code has expired. Please re-send the verification code to try again.")
                    {
                        await Application.Current.MainPage.DisplayAlert("OTP expired", "Please click resend OTP and try again.", "OK");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "ok");
                    }
                }
            }
            else
            {
                // Reached when OTP is empty and no credential was given; nothing is sent to
                // Firebase.
                await Application.Current.MainPage.DisplayAlert("Alert", "Please enter OTP", "OK");
            }
        }
        /// <summary>
        /// Builds the country list in code, with no awaits, so the list is ready when the
        /// constructor returns. Entries are kept in alphabetical order except for India at the
        /// head. Codes are stored as display text and used verbatim in the phone number, so spaces
        /// inside codes such as "+1 684" reach the backend and Firebase unchanged. Several entries
        /// share a code (Canada and United States both use "+1"), so a code alone does not identify
        /// one entry.
        /// </summary>
        private async void GetData()
        {
            Countries = new ObservableCollection<Country>
                {
new Country
{
// The first entry in the list; its code is what SendOTP prefixes when this entry is picked.
Code = "+91",
Name = "India"
},
new Country
{
Code = "+7 840",
Name = "Abkhazia"
},
new Country
{
Code = "+93",
Name = "Afghanistan"
},
new Country
{
Code = "+355",
Name = "Albania"
},
new Country
{
Code = "+213",
Name = "Algeria"
},
new Country
{
Code = "+1 684",
Name = "American Samoa"
},
new Country
{
Code = "+376",
Name = "Andorra"
},
new Country
{
Code = "+244",
Name = "Angola"
},
new Country
{
Code = "+1 264",
Name = "Anguilla"
},
new Country
{
Code = "+1 268",
Name = "Antigua and Barbuda"
},
new Country
{
Code = "+54",
Name = "Argentina"
},
new Country
{
Code = "+374",
Name = "Armenia"
},
new Country
{
Code = "+297",
Name = "Aruba"
},
new Country
{
Code = "+247",
Name = "Ascension"
},
new Country
{
Code = "+61",
Name = "Australia"
},
new Country
{
Code = "+672",
Name = "Australian External Territories"
},
new Country
{
Code = "+43",
Name = "Austria"
},
new Country
{
Code = "+994",
Name = "Azerbaijan"
},
new Country
{
Code = "+1 242",
Name = "Bahamas"
},
new Country
{
Code = "+973",
Name = "Bahrain"
},
new Country
{
Code = "+880",
Name = "Bangladesh"
},
new Country
{
Code = "+1 246",
Name = "Barbados"
},
new Country
{
Code = "+1 268",
Name = "Barbuda"
},
new Country
{
Code = "+375",
Name = "Belarus"
},
new Country
{
Code = "+32",
Name = "Belgium"
},
new Country
{
Code = "+501",
Name = "Belize"
},
new Country
{
Code = "+229",
Name = "Benin"
},
new Country
{
Code = "+1 441",
Name = "Bermuda"
},
new Country
{
Code = "+975",
Name = "Bhutan"
},
new Country
{
Code = "+591",
Name = "Bolivia"
},
new Country
{
Code = "+387",
Name = "Bosnia and Herzegovina"
},
new Country
{
Code = "+267",
Name = "Botswana"
},
new Country
{
Code = "+55",
Name = "Brazil"
},
new Country
{
Code = "+246",
Name = "British Indian Ocean Territory"
},
new Country
{
Code = "+1 284",
Name = "British Virgin Islands"
},
new Country
{
Code = "+673",
Name = "Brunei"
},
new Country
{
Code = "+359",
Name = "Bulgaria"
},
new Country
{
Code = "+226",
Name = "Burkina Faso"
},
new Country
{
Code = "+257",
Name = "Burundi"
},
new Country
{
Code = "+855",
Name = "Cambodia"
},
new Country
{
Code = "+237",
Name = "Cameroon"
},
new Country
{
Code = "+1",
Name = "Canada"
},
new Country
{
Code = "+238",
Name = "Cape Verde"
},
new Country
{
Code = "+1 345",
Name = "Cayman Islands"
},
new Country
{
Code = "+236",
Name = "Central African Republic"
},
new Country
{
Code = "+235",
Name = "Chad"
},
new Country
{
Code = "+56",
Name = "Chile"
},
new Country
{
Code = "+86",
Name = "China"
},
new Country
{
Code = "+61",
Name = "Christmas Island"
},
new Country
{
Code = "+61",
Name = "Cocos-Keeling Islands"
},
new Country
{
Code = "+57",
Name = "Colombia"
},
new Country
{
Code = "+269",
Name = "Comoros"
},
new Country
{
Code = "+242",
Name = "Congo"
},
new Country
{
Code = "+243",
Name = "Congo, Dem. Rep. of (Zaire)"
},
new Country
{
Code = "+682",
Name = "Cook Islands"
},
new Country
{
Code = "+506",
Name = "Costa Rica"
},
new Country
{
Code = "+385",
Name = "Croatia"
},
new Country
{
Code = "+53",
Name = "Cuba"
},
new Country
{
Code = "+599",
Name = "Curacao"
},
new Country
{
Code = "+357",
Name = "Cyprus"
},
new Country
{
Code = "+420",
Name = "Czech Republic"
},
new Country
{
Code = "+45",
Name = "Denmark"
},
new Country
{
Code = "+246",
Name = "Diego Garcia"
},
new Country
{
Code = "+253",
Name = "Djibouti"
},
new Country
{
Code = "+1 767",
Name = "Dominica"
},
new Country
{
Code = "+1 809",
Name = "Dominican Republic"
},
new Country
{
Code = "+670",
Name = "East Timor"
},
new Country
{
Code = "+56",
Name = "Easter Island"
},
new Country
{
Code = "+593",
Name = "Ecuador"
},
new Country
{
Code = "+20",
Name = "Egypt"
},
new Country
{
Code = "+503",
Name = "El Salvador"
},
new Country
{
Code = "+240",
Name = "Equatorial Guinea"
},
new Country
{
Code = "+291",
Name = "Eritrea"
},
new Country
{
Code = "+372",
Name = "Estonia"
},
new Country
{
Code = "+251",
Name = "Ethiopia"
},
new Country
{
Code = "+500",
Name = "Falkland Islands"
},
new Country
{
Code = "+298",
Name = "Faroe Islands"
},
new Country
{
Code = "+679",
Name = "Fiji"
},
new Country
{
Code = "+358",
Name = "Finland"
},
new Country
{
Code = "+33",
Name = "France"
},
new Country
{
Code = "+596",
Name = "French Antilles"
},
new Country
{
Code = "+594",
Name = "French Guiana"
},
new Country
{
Code = "+689",
Name = "French Polynesia"
},
new Country
{
Code = "+241",
Name = "Gabon"
},
new Country
{
Code = "+220",
Name = "Gambia"
},
new Country
{
Code = "+995",
Name = "Georgia"
},
new Country
{
Code = "+49",
Name = "Germany"
},
new Country
{
Code = "+233",
Name = "Ghana"
},
new Country
{
Code = "+350",
Name = "Gibraltar"
},
new Country
{
Code = "+30",
Name = "Greece"
},
new Country
{
Code = "+299",
Name = "Greenland"
},
new Country
{
Code = "+1 473",
Name = "Grenada"
},
new Country
{
Code = "+590",
Name = "Guadeloupe"
},
new Country
{
Code = "+1 671",
Name = "Guam"
},
new Country
{
Code = "+502",
Name = "Guatemala"
},
new Country
{
Code = "+224",
Name = "Guinea"
},
new Country
{
Code = "+245",
Name = "Guinea-Bissau"
},
new Country
{
Code = "+592",
Name = "Guyana"
},
new Country
{
Code = "+509",
Name = "Haiti"
},
new Country
{
Code = "+504",
Name = "Honduras"
},
new Country
{
Code = "+852",
Name = "Hong Kong SAR China"
},
new Country
{
Code = "+36",
Name = "Hungary"
},
new Country
{
Code = "+354",
Name = "Iceland"
},
new Country
{
Code = "+91",
Name = "India"
},
new Country
{
Code = "+62",
Name = "Indonesia"
},
new Country
{
Code = "+98",
Name = "Iran"
},
new Country
{
Code = "+964",
Name = "Iraq"
},
new Country
{
Code = "+353",
Name = "Ireland"
},
new Country
{
Code = "+972",
Name = "Israel"
},
new Country
{
Code = "+39",
Name = "Italy"
},
new Country
{
Code = "+225",
Name = "Ivory Coast"
},
new Country
{
Code = "+1 876",
Name = "Jamaica"
},
new Country
{
Code = "+81",
Name = "Japan"
},
new Country
{
Code = "+962",
Name = "Jordan"
},
new Country
{
Code = "+7 7",
Name = "Kazakhstan"
},
new Country
{
Code = "+254",
Name = "Kenya"
},
new Country
{
Code = "+686",
Name = "Kiribati"
},
new Country
{
Code = "+965",
Name = "Kuwait"
},
new Country
{
Code = "+996",
Name = "Kyrgyzstan"
},
new Country
{
Code = "+856",
Name = "Laos"
},
new Country
{
Code = "+371",
Name = "Latvia"
},
new Country
{
Code = "+961",
Name = "Lebanon"
},
new Country
{
Code = "+266",
Name = "Lesotho"
},
new Country
{
Code = "+231",
Name = "Liberia"
},
new Country
{
Code = "+218",
Name = "Libya"
},
new Country
{
Code = "+423",
Name = "Liechtenstein"
},
new Country
{
Code = "+370",
Name = "Lithuania"
},
new Country
{
Code = "+352",
Name = "Luxembourg"
},
new Country
{
Code = "+853",
Name = "Macau SAR China"
},
new Country
{
Code = "+389",
Name = "Macedonia"
},
new Country
{
Code = "+261",
Name = "Madagascar"
},
new Country
{
Code = "+265",
Name = "Malawi"
},
new Country
{
Code = "+60",
Name = "Malaysia"
},
new Country
{
Code = "+960",
Name = "Maldives"
},
new Country
{
Code = "+223",
Name = "Mali"
},
new Country
{
Code = "+356",
Name = "Malta"
},
new Country
{
Code = "+692",
Name = "Marshall Islands"
},
new Country
{
Code = "+596",
Name = "Martinique"
},
new Country
{
Code = "+222",
Name = "Mauritania"
},
new Country
{
Code = "+230",
Name = "Mauritius"
},
new Country
{
Code = "+262",
Name = "Mayotte"
},
new Country
{
Code = "+52",
Name = "Mexico"
},
new Country
{
Code = "+691",
Name = "Micronesia"
},
new Country
{
Code = "+1 808",
Name = "Midway Island"
},
new Country
{
Code = "+373",
Name = "Moldova"
},
new Country
{
Code = "+377",
Name = "Monaco"
},
new Country
{
Code = "+976",
Name = "Mongolia"
},
new Country
{
Code = "+382",
Name = "Montenegro"
},
new Country
{
Code = "+1664",
Name = "Montserrat"
},
new Country
{
Code = "+212",
Name = "Morocco"
},
new Country
{
Code = "+95",
Name = "Myanmar"
},
new Country
{
Code = "+264",
Name = "Namibia"
},
new Country
{
Code = "+674",
Name = "Nauru"
},
new Country
{
Code = "+977",
Name = "Nepal"
},
new Country
{
Code = "+31",
Name = "Netherlands"
},
new Country
{
Code = "+599",
Name = "Netherlands Antilles"
},
new Country
{
Code = "+1 869",
Name = "Nevis"
},
new Country
{
Code = "+687",
Name = "New Caledonia"
},
new Country
{
Code = "+64",
Name = "New Zealand"
},
new Country
{
Code = "+505",
Name = "Nicaragua"
},
new Country
{
Code = "+227",
Name = "Niger"
},
new Country
{
Code = "+234",
Name = "Nigeria"
},
new Country
{
Code = "+683",
Name = "Niue"
},
new Country
{
Code = "+672",
Name = "Norfolk Island"
},
new Country
{
Code = "+850",
Name = "North Korea"
},
new Country
{
Code = "+1 670",
Name = "Northern Mariana Islands"
},
new Country
{
Code = "+47",
Name = "Norway"
},
new Country
{
Code = "+968",
Name = "Oman"
},
new Country
{
Code = "+92",
Name = "Pakistan"
},
new Country
{
Code = "+680",
Name = "Palau"
},
new Country
{
Code = "+970",
Name = "Palestinian Territory"
},
new Country
{
Code = "+507",
Name = "Panama"
},
new Country
{
Code = "+675",
Name = "Papua New Guinea"
},
new Country
{
Code = "+595",
Name = "Paraguay"
},
new Country
{
Code = "+51",
Name = "Peru"
},
new Country
{
Code = "+63",
Name = "Philippines"
},
new Country
{
Code = "+48",
Name = "Poland"
},
new Country
{
Code = "+351",
Name = "Portugal"
},
new Country
{
Code = "+1 787",
Name = "Puerto Rico"
},
new Country
{
Code = "+974",
Name = "Qatar"
},
new Country
{
Code = "+262",
Name = "Reunion"
},
new Country
{
Code = "+40",
Name = "Romania"
},
new Country
{
Code = "+7",
Name = "Russia"
},
new Country
{
Code = "+250",
Name = "Rwanda"
},
new Country
{
Code = "+685",
Name = "Samoa"
},
new Country
{
Code = "+378",
Name = "San Marino"
},
new Country
{
Code = "+966",
Name = "Saudi Arabia"
},
new Country
{
Code = "+221",
Name = "Senegal"
},
new Country
{
Code = "+381",
Name = "Serbia"
},
new Country
{
Code = "+248",
Name = "Seychelles"
},
new Country
{
Code = "+232",
Name = "Sierra Leone"
},
new Country
{
Code = "+65",
Name = "Singapore"
},
new Country
{
Code = "+421",
Name = "Slovakia"
},
new Country
{
Code = "+386",
Name = "Slovenia"
},
new Country
{
Code = "+677",
Name = "Solomon Islands"
},
new Country
{
Code = "+27",
Name = "South Africa"
},
new Country
{
Code = "+500",
Name = "South Georgia and the South Sandwich Islands"
},
new Country
{
Code = "+82",
Name = "South Korea"
},
new Country
{
Code = "+34",
Name = "Spain"
},
new Country
{
Code = "+94",
Name = "Sri Lanka"
},
new Country
{
Code = "+249",
Name = "Sudan"
},
new Country
{
Code = "+597",
Name = "Suriname"
},
new Country
{
Code = "+268",
Name = "Swaziland"
},
new Country
{
Code = "+46",
Name = "Sweden"
},
new Country
{
Code = "+41",
Name = "Switzerland"
},
new Country
{
Code = "+963",
Name = "Syria"
},
new Country
{
Code = "+886",
Name = "Taiwan"
},
new Country
{
Code = "+992",
Name = "Tajikistan"
},
new Country
{
Code = "+255",
Name = "Tanzania"
},
new Country
{
Code = "+66",
Name = "Thailand"
},
new Country
{
Code = "+670",
Name = "Timor Leste"
},
new Country
{
Code = "+228",
Name = "Togo"
},
new Country
{
Code = "+690",
Name = "Tokelau"
},
new Country
{
Code = "+676",
Name = "Tonga"
},
new Country
{
Code = "+1 868",
Name = "Trinidad and Tobago"
},
new Country
{
Code = "+216",
Name = "Tunisia"
},
new Country
{
Code = "+90",
Name = "Turkey"
},
new Country
{
Code = "+993",
Name = "Turkmenistan"
},
new Country
{
Code = "+1 649",
Name = "Turks and Caicos Islands"
},
new Country
{
Code = "+688",
Name = "Tuvalu"
},
new Country
{
Code = "+1 340",
Name = "U.S. Virgin Islands"
},
new Country
{
Code = "+256",
Name = "Uganda"
},
new Country
{
Code = "+380",
Name = "Ukraine"
},
new Country
{
Code = "+971",
Name = "United Arab Emirates"
},
new Country
{
Code = "+44",
Name = "United Kingdom"
},
new Country
{
Code = "+1",
Name = "United States"
},
new Country
{
Code = "+598",
Name = "Uruguay"
},
new Country
{
Code = "+998",
Name = "Uzbekistan"
},
new Country
{
Code = "+678",
Name = "Vanuatu"
},
new Country
{
Code = "+58",
Name = "Venezuela"
},
new Country
{
Code = "+84",
Name = "Vietnam"
},
new Country
{
Code = "+1 808",
Name = "Wake Island"
},
new Country
{
Code = "+681",
Name = "Wallis and Futuna"
},
new Country
{
Code = "+967",
Name = "Yemen"
},
new Country
{
Code = "+260",
Name = "Zambia"
},
new Country
{
Code = "+255",
Name = "Zanzibar"
},
new Country
{
Code = "+263",
Name = "Zimbabwe"
},
                };
        }
    }
}
