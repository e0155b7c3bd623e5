/*
 * Checks a fresh phone's first start: the seven-slide welcome carousel steps forward and back, and
 * Skip leads to the sign-in page.
 */
using Xunit;

namespace DravaNia.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewUserSeesTheWelcomeCarouselThenTheSignInPage()
        {
            using var phone = new Phone();
            phone.Launch().See("== WelcomePage");
            phone.Do("tap Next >").See("carousel 2/7");
            phone.Do("tap < Back").See("carousel 1/7");
            phone.Do("tap Skip").See("== EmailSigninPage");
        }
    }
}
