/*
 * These tests cover the Offers tab: country pages one offer at a time, scroll loading, switching
 * country and refreshing, claiming an offer for coins, and refusing a claim the balance cannot
 * cover.
 */
using Xunit;

namespace DravaNia.Tests
{
    public class OffersTabTests
    {
        [Fact]
        public void OffersTabListsTheCountrysOffersPagesOnRefreshesAndOpensMyRewards()
        {
            // One offer per page, so the second offer appears only after a scroll.
            using var phone = new Phone("--Settings:PageSize=1");
            phone.SignedIn().Launch().See("== HomePage");
            var screen = phone.Do("tap Offers").See("label \"Shopping voucher\"");
            Assert.DoesNotContain("Movie ticket", screen);
            phone.Do("scroll").See("label \"Movie ticket\"");
            screen = phone.Do("pick CountryPicker International").See("label \"Coffee card\"");
            // Only the last Offers page render is checked, so the earlier country's list in the
            // output does not count.
            Assert.DoesNotContain("Shopping voucher", screen.Substring(screen.LastIndexOf("== OffersPage")));
            phone.Do("refresh").See("label \"Coffee card\"");
            phone.Do("tap Go to my rewards").See("== RewardsListPage");
        }

        [Fact]
        public void ClaimingAnOfferTakesItsCoinsAndPutsItsCouponUnderRewards()
        {
            using var phone = new Phone();
            phone.SignedIn().Launch().See("== HomePage");
            phone.Do("tap Offers").See("label \"Shopping voucher\"");
            phone.Do("tap Shopping voucher").See("button \"Claim Now\"");
            phone.Do("tap Claim Now").See("You have unlocked the offer");
            // After the claim, back shows the coupon with a pin and a code of SHOP followed by
            // digits.
            var screen = phone.Do("back").See("label \"Pin:\"");
            Assert.Matches("label \"SHOP\\d+\"", screen);
            // Asha's 500 coins drop to 300 after the voucher.
            phone.Do("back").See("label \"300\"");
            // A claimed offer shows its validity and no Claim Now button.
            Assert.DoesNotContain("Claim Now", phone.Do("tap Shopping voucher").See("label \"Validity\""));
            phone.Do("tap Profile").See("== ProfileDetailPage");
            phone.Do("tap Rewards").See("label \"Shopping voucher\"");
        }

        // Ravi has 220 coins: the 800-coin ticket is refused and takes nothing.
        [Fact]
        public void AClaimNeedsTheOffersCoins()
        {
            using var phone = new Phone();
            phone.SignedIn("g-ravi@example.test", null, "Ravi", "ravi@example.test").Launch().See("== HomePage");
            phone.Do("tap Offers").See("label \"Movie ticket\"");
            phone.Do("tap Movie ticket").See("button \"Claim Now\"");
            phone.Do("tap Claim Now").See("Claim failed");
            phone.Do("tap OK").See("button \"Claim Now\"");
            // The refused claim leaves Ravi's 220 coins as they were.
            phone.Do("back").See("label \"220\"");
        }
    }
}
