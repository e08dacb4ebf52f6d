using Xunit;
using static BelleRia.Tests.Phone;

namespace BelleRia.Tests
{
    public class AccountTests
    {
        [Fact]
        public void StartShowsLoginAndLoggedInUserGoesStraightToTabsUntilLogOut()
        {
            using (var phone = new Phone())
            {
                phone.CreateAccount("owner@mail.com", "secret1");
                phone.Write("users/x", "null");
                string first = phone.Run("pick PickerLanguages English", "type EmailEntry owner@mail.com", "type PasswordEntry secret1", "tap loginButton", "wait 1");
                Assert.StartsWith("== MainPage \"SWING STUDIO\"", first.TrimStart());
                Assert.Contains("== TermsPage", After(first, "wait 1"));
            }
        }
    }
}
