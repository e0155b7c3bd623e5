/*
 * Wraps a user's data with a flag for whether they are already logged in.
 */
namespace DravaNia.Models
{
    public class UserProfileDetails
    {
        public UserCred UserData { get; set; }
        public bool CheckAlreadyLoggedIn { get; set; }
    }
}
