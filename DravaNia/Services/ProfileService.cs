/*
 * Loads profile data from one of two API endpoints through StaticApi.ApiClient.CallAPI, stores the
 * result in User (and UserDetails), and copies its diamond and coin values into bindable string
 * counts. Both counts show "~" until a call returns OK, and a null field from the response becomes
 * "0". A non-OK response returns null and leaves User and the counts unchanged.
 */
using DravaNia.Helpers;
using DravaNia.Models;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DravaNia.Services
{
    public class ProfileService : INotifyPropertyChanged
    {        
        private string coinCount;
        public string CoinCount
        {
            get => coinCount;
            set { coinCount = value; NotifyPropertyChanged(); }
        }
        private string diamondCount;
        public string DiamondCount
        {
            get => diamondCount;
            set { diamondCount = value; NotifyPropertyChanged(); }
        }

        public ProfileService()
        {
            // "~" is the placeholder before any load, and these setters already raise
            // PropertyChanged for the counts.
            CoinCount = "~";
            DiamondCount = "~";
            // User starts as an empty UserCred, so it is not null before the first successful
            // load.
            User = new UserCred();
        }

        public UserCred User { get; set; }
        public UserProfileDetails UserDetails { get; set; }

        public async Task<UserCred> GetProfileData()
        {
            //make the API call
            var response = await StaticApi.ApiClient.CallAPI("/Profile/ReadProfile", new { });
            if(response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                await response.Content.ReadAsStringAsync();
                User = await response.Content.ReadAsAsync<UserCred>();
                // User is an auto-property with no notification, so its change is raised by name
                // here.
                NotifyPropertyChanged("User");
                // Example: if Diamond is null, DiamondCount becomes "0"; if Diamond is "12",
                // DiamondCount becomes "12".
                if (User.Diamond != null)
                {
                    DiamondCount = User.Diamond;
                }
                else
                {
                    DiamondCount = "0";
                }
                if(User.SaltCoin != null)
                {
                    CoinCount = User.SaltCoin;
                }
                else
                {
                    CoinCount = "0";
                }
                return User;
            }
            // Any status other than 200 OK returns null without touching User or the counts.
            return null;
        }
       
        public async Task<UserProfileDetails> CheckAndReadProfile()
        {
            //make the API call
            var response = await StaticApi.ApiClient.CallAPI("/Profile/CheckAndReadProfile", new { });
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                await response.Content.ReadAsStringAsync();
                UserDetails = await response.Content.ReadAsAsync<UserProfileDetails>();
                // User is taken from the nested UserData, so User and UserDetails.UserData refer
                // to the same object.
                User = UserDetails.UserData;
                NotifyPropertyChanged("User");
                if (User.Diamond != null)
                {
                    DiamondCount = User.Diamond;
                }
                else
                {
                    DiamondCount = "0";
                }
                if (User.SaltCoin != null)
                {
                    CoinCount = User.SaltCoin;
                }
                else
                {
                    CoinCount = "0";
                }
                return UserDetails;
            }
            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters use CallerMemberName; the load methods pass "User" explicitly.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
