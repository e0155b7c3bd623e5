/*
 * Checks the winners tab with a page size of 1. It opens on the latest date's results, and
 * scrolling loads one more winner but no third row. Picking an earlier date, or the weekly and
 * monthly periods, reloads the list.
 */
using Xunit;

namespace DravaNia.Tests
{
    public class WinnersTabTests
    {
        [Fact]
        public void WinnersTabShowsTheLastDatesWinnersPagesOnAndSwitchesDateAndPeriod()
        {
            using var phone = new Phone("--Settings:PageSize=1");
            phone.SignedIn().Launch().See("== HomePage");
            var screen = phone.Do("tap Winners").See("label \"Meera Iyer\"");
            Assert.Contains("label \"2025-01-14\"", screen);
            Assert.DoesNotContain("Dev Patel", screen);
            screen = phone.Do("scroll").See("label \"Dev Patel\"");
            // Only the text after the page's last header is checked, so earlier dumps cannot
            // match.
            Assert.DoesNotContain("row 3", screen.Substring(screen.LastIndexOf("== DailyDrawResultsPage")));
            phone.Do("pick Select 2025-01-13").See("label \"Ravi Kumar\"");
            phone.Do("tap Weekly").See("label \"Asha Rao\"");
            phone.Do("tap Monthly").See("label \"Nisha Verma\"");
        }
    }
}
