/*
 * Holds a user's account, profile, referral and balance data, with string defaults set at
 * construction. MyLink substitutes a fixed store address when its value is empty, and
 * ShouldShowRegisterPage reports whether a name is still missing.
 */
namespace DravaNia.Models
{
    public class UserCred
    {
        private string myLink;
        public bool RegStatus { get; set; }
        public string ReferralCode { get; set; }
        public string DocId { get; set; }
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailId { get; set; }
        public string Pincode { get; set; }
        public string CountryCode { get; set; }
        public string countryCode { get; set; }
        public string isoCode { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Username { get; set; }
        public string Url { get; set; }
        public string UserId { get; set; }
        public string Token { get; set; }
        public int DirectReferralsCount { get; set; }
        public int InDirectReferralsCount { get; set; }
        public string DOB { get; set; }
        public string Education { get; set; }
        public string Gender { get; set; }
        public string FieldOfStudy { get; set; }
        public int ExperiencePoints { get; set; }
        public string ImageUrl { get; set; }
        public string RankTitle { get; set; }
        public string MyCode { get; set; }
        /// <summary>
        /// Only an empty string triggers the fallback; a null value set later is returned as null.
        /// </summary>
        public string MyLink
        {
            get
            {
                if (myLink == "")
                {
                    return "https://play.google.com/store/apps/details?id=com.dravania.app";
                }
                else
                    return myLink;

            }
            set { myLink = value; }
        }

        /// <summary>
        /// A fresh object has Name set to empty, so this returns true until a name is assigned.
        /// </summary>
        public bool ShouldShowRegisterPage()
        {
            return string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// Fields not set here, such as City, DocId, Token, UserId, MyCode, SaltCoin and Diamond,
        /// start as null; ExperiencePoints and the referral counts start at zero.
        /// </summary>
        public UserCred()
        {
            Username = "";
            Name = "";
            ReferralCode = "";
            PhoneNumber = "";
            EmailId = "";
            Pincode = "";
            CountryCode = "";
            this.Country = "";
            State = "";           
            // Setting empty here makes MyLink return the fallback address until a real link is
            // stored.
            MyLink = "";
            Education = "";
            Gender = "";
            DOB = "";
            FieldOfStudy = "";
            ImageUrl = "";
            RankTitle = "";
            ExperiencePoints = 0;
        }

        public string SaltCoin { get; set; }
        public string Diamond { get; set; }
    }

}
