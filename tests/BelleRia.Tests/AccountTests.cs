/*
 * Drives the app through scripted phone commands to check login, logout, password reset, language
 * switching, sign-up with device registration, profile editing and family invitations. Each test
 * builds a Phone, optionally seeds accounts and stored records with CreateAccount and Write, then
 * passes command strings to Run and searches the returned transcript, the backend log and the
 * stored data. Commands are echoed in the transcript as "> command", so After, IndexOf and
 * LastIndexOf cut it at the command whose effects are checked. Scripts that need a signed-in owner
 * start with the commands Owner returns.
 */
using System.Linq;
using Xunit;
using static BelleRia.Tests.Phone;

namespace BelleRia.Tests
{
    public class AccountTests
    {
        [Fact]
        public void LoggedInUserStartsOnTheTabsUntilLoggingOut()
        {
            using (var phone = new Phone())
            {
                // The owner login commands come first, so the transcript must open on MainPage.
                // The tabbed page with Training active appears only once the two-second wait has
                // passed, and logging out from Profile leads back to MainPage.
                string first = phone.Run(phone.Owner().Concat(new[] { "tab Profile", "tap Log out" }).ToArray());
                Assert.StartsWith("== MainPage", first.TrimStart());
                Assert.Contains("*Training [icn_tabbar_active_training.png]", After(first, "wait 2"));
                Assert.Contains("== MainPage", After(first, "tap Log out"));
                // Logging out must leave no trace of the password in the stored preferences.
                Assert.DoesNotContain("secret1", phone.StoredPreferences);

                phone.Run("pick PickerLanguages English", "type EmailEntry owner@mail.com", "type PasswordEntry secret1", "tap loginButton", "wait 2");
                // The text printed before the echoed show command is the screen this run starts
                // on, and after the earlier login it must already be the tabbed page.
                string skipped = phone.Run("show");
                Assert.Contains("== MainTabbedPage", skipped.Substring(0, skipped.IndexOf("> show")));
            }
        }

        [Fact]
        public void LoginAlertsAndAccountWithoutProfileGoesToTerms()
        {
            using (var phone = new Phone { Locale = "fr" })
            {
                phone.CreateAccount("new@mail.com", "secret1");
                // With a French locale and no language picked yet, a filled-in login stops at the
                // language check. The script then picks English and walks through an unknown
                // email, a wrong password and finally the right one.
                string output = phone.Run(
                    "tap loginButton",
                    "type EmailEntry new@mail.com", "type PasswordEntry secret1", "tap loginButton",
                    "pick PickerLanguages English", "type EmailEntry nobody@mail.com", "tap loginButton",
                    "type EmailEntry new@mail.com", "type PasswordEntry wrong12", "tap loginButton",
                    "type PasswordEntry secret1", "tap loginButton", "wait 2");
                // After finds the first tap, made with both fields empty, which yields the
                // combined email-or-password alert.
                Assert.Contains("alert: Invalid email or password", After(output, "tap loginButton"));
                Assert.Contains("alert: No language selected", After(output, "type PasswordEntry secret1"));
                Assert.Contains("alert: Email not found", After(output, "type EmailEntry nobody@mail.com"));
                Assert.Contains("alert: Incorrect password", After(output, "type PasswordEntry wrong12"));
                // The account was created without a profile, so a successful login leads to the
                // terms page rather than the tabs.
                Assert.Contains("== TermsPage", After(output, "wait 2"));
                Assert.Contains("button agreeButton \"Agree\"", After(output, "wait 2"));
            }
        }

        [Fact]
        public void ForgotPasswordSendsResetMailForValidEmailOnly()
        {
            using (var phone = new Phone())
            {
                phone.CreateAccount("user@mail.com", "secret1");
                // An incomplete address is refused with an alert, while a complete, registered one
                // produces a reset mail that shows up in the backend log.
                string output = phone.Run("type EmailEntry user@", "tap Forgot password?", "type EmailEntry user@mail.com", "tap Forgot password?");
                Assert.Contains("alert: Invalid email", After(output, "type EmailEntry user@"));
                Assert.Contains("alert: Email sent", After(output, "type EmailEntry user@mail.com"));
                Assert.Contains("mail: to user@mail.com | password reset", phone.BackendOutput);
            }
        }

        [Fact]
        public void PickingALanguageReloadsTheLoginPageInIt()
        {
            using (var phone = new Phone())
            {
                // Each pick reloads the login page, so the button caption after each pick is in
                // the picked language.
                string output = phone.Run("pick PickerLanguages 日本語", "pick PickerLanguages 中文", "pick PickerLanguages English");
                Assert.Contains("button loginButton \"ログイン\"", After(output, "pick PickerLanguages 日本語"));
                Assert.Contains("button loginButton \"登录\"", After(output, "pick PickerLanguages 中文"));
                Assert.Contains("button loginButton \"Log in\"", After(output, "pick PickerLanguages English"));
            }
        }

        [Fact]
        public void SignUpChecksThenMakesTheAccountAndRegistersTheSoldDevice()
        {
            using (var phone = new Phone())
            {
                phone.CreateAccount("taken@mail.com", "secret1");
                phone.Write("digicards/99998888777766665555", "{\"Slots\":1}");
                phone.Write("pppNumbers/12", "{\"Slots\":1}");
                // The script fails each check in turn: email in use, short password and mismatched
                // confirmation. On the second page it then fails with a digicard and a PPP number
                // that were never seeded, before the valid entries create the account.
                string output = phone.Run("tap Sign up",
                    "type EmailAddressEntry taken@mail.com", "type PasswordEntry secret1", "type ConfirmPasswordEntry secret1", "tap signUpButton",
                    "type EmailAddressEntry me@mail.com", "type PasswordEntry short", "tap signUpButton",
                    "type PasswordEntry secret2", "type ConfirmPasswordEntry secret3", "tap signUpButton",
                    "type ConfirmPasswordEntry secret2", "tap signUpButton", "wait 2",
                    "tap agreeButton", "tap agreeButton", "wait 1.5",
                    "type UserNameEntry Me", "type PPPNumberEntry 012", "type DigicardNumberFrontEntry 11111111111111111", "type DigicardNumberBackEntry 111", "tap submitButton",
                    "type DigicardNumberFrontEntry 99998888777766665", "type DigicardNumberBackEntry 555", "type PPPNumberEntry 13", "tap submitButton",
                    "type PPPNumberEntry 12", "type HeightEntry 180", "type WeightEntry 75", "tap submitButton", "wait 2");
                Assert.Contains("alert: Email in use", After(output, "tap signUpButton"));
                Assert.Contains("alert: Weak password", After(output, "type PasswordEntry short"));
                Assert.Contains("alert: Passwords differ", After(output, "type ConfirmPasswordEntry secret3"));
                Assert.Contains("== TermsPage", After(output, "type ConfirmPasswordEntry secret2"));
                Assert.Contains("== SignUpPageTwo", After(output, "wait 1.5"));
                Assert.Contains("entry EmailAddressEntry \"me@mail.com\" (disabled)", After(output, "wait 1.5"));
                Assert.Contains("alert: Invalid digicard", After(output, "type DigicardNumberBackEntry 111"));
                Assert.Contains("alert: Invalid PPP number", After(output, "type PPPNumberEntry 13"));
                Assert.Contains("alert: Welcome", After(output, "type WeightEntry 75"));
                // LastIndexOf picks the final wait 2, the one after the successful submit, since
                // an earlier wait 2 follows the sign-up button.
                Assert.Contains("== MainTabbedPage", output.Substring(output.LastIndexOf("> wait 2")));
                Assert.Contains("customer: {\"email\":\"me@mail.com\",\"name\":\"Me\"", phone.BackendOutput);
                // The digicard key is the front and back entries joined: 99998888777766665 and 555
                // give the seeded 99998888777766665555, which must now list the new email.
                Assert.Contains("me@mail.com", phone.Read("digicards/99998888777766665555"));
                Assert.Contains("\"Height\":180,\"Weight\":75", phone.Read("users"));
                // The sign-up password must not be kept in the stored preferences.
                Assert.DoesNotContain("secret2", phone.StoredPreferences);

                // A later Run on the same phone reaches Profile, which must offer the family
                // invite button.
                string again = phone.Run("tab Profile");
                Assert.Contains("button familyInviteButton", After(again, "tab Profile"));
            }
        }

        [Fact]
        public void StepTwoFillsInTheRegisteredNumbersAndRefusesAnotherAccountsDigicard()
        {
            using (var phone = new Phone())
            {
                phone.Owner();
                phone.CreateAccount("other@mail.com", "secret1");
                // The other account already owns a digicard and a PPP number, so the second
                // sign-up page fills them in: the 20-digit 22223333444455556666 splits into front
                // 22223333444455556 and back 666.
                phone.Write("digicards/22223333444455556666", "{\"Slots\":1,\"Users\":[\"other@mail.com\"]}");
                phone.Write("pppNumbers/8", "{\"Slots\":1,\"Users\":[\"other@mail.com\"]}");
                string output = phone.Run("pick PickerLanguages English", "type EmailEntry other@mail.com", "type PasswordEntry secret1", "tap loginButton", "wait 2",
                    "tap agreeButton", "tap agreeButton", "type UserNameEntry Other", "type PPPNumberEntry 7",
                    "type DigicardNumberFrontEntry 11112222333344445", "type DigicardNumberBackEntry 555", "tap submitButton");
                string stepTwo = After(output, "tap agreeButton");
                Assert.Contains("entry DigicardNumberFrontEntry \"22223333444455556\"", stepTwo);
                Assert.Contains("entry DigicardNumberBackEntry \"666\"", stepTwo);
                Assert.Contains("entry PPPNumberEntry \"8\"", stepTwo);
                // Typing a digicard other than the prefilled one is refused as already in use.
                Assert.Contains("alert: Digicard in use", After(output, "tap submitButton"));
            }
        }

        [Fact]
        public void ProfileChecksSavesAndShowsVersionAndReadOnlyTerms()
        {
            using (var phone = new Phone())
            {
                // Height is checked on unfocus. Both 1.8 and 40000 are refused with an alert and
                // must not crash the app, while 180 is accepted and saved.
                string output = phone.Run(phone.Owner().Concat(new[] { "tab Profile", "type Height 1.8", "unfocus Height",
                    "type Height 40000", "unfocus Height", "type Height 180", "unfocus Height", "type Weight 81", "unfocus Weight", "tap Terms and conditions" }).ToArray());
                string profile = After(output, "tab Profile");
                Assert.Contains("*Profile [icn_tabbar_active_settings.png]", profile);
                Assert.Contains("entry UserName \"Owner\"", profile);
                Assert.Contains("entry Height \"175\"", profile);
                Assert.Contains("label versionLabel \"Version 3.6.1\"", profile);
                Assert.Contains("alert: Invalid height", After(output, "type Height 1.8"));
                Assert.Contains("alert: Invalid height", After(output, "type Height 40000"));
                Assert.DoesNotContain("crash:", output);
                // With height 180 and weight 81 the BMI is 81 / (1.8 × 1.8) = 81 / 3.24 = 25, so
                // the entry must start with 25.
                Assert.Contains("entry BMI \"25", After(output, "type Weight 81"));
                // Splitting on quotes takes the first quoted string of the users listing as the
                // record key, and that record must hold the new height.
                Assert.Contains("\"Height\":180", phone.Read("users/" + phone.Read("users").Split('"')[1]));
                // Terms opened from Profile are read-only, so no agree button appears.
                Assert.DoesNotContain("agreeButton", After(output, "tap Terms and conditions"));
            }
        }

        [Fact]
        public void FamilyInviteMailsUntilTheDeviceIsFull()
        {
            using (var phone = new Phone())
            {
                // Each invitation opens the dialog, types an address, sends and waits one second.
                string[] invite(string email) => new[] { "tap familyInviteButton", "type EmailAddressEntry " + email, "tap sendButton", "wait 1" };
                // The malformed address nobody is refused first, and back closes that dialog
                // before the three real invitations.
                string output = phone.Run(phone.Owner().Concat(new[] { "tab Profile", "tap familyInviteButton", "type EmailAddressEntry nobody", "tap sendButton", "back" })
                    .Concat(invite("one@mail.com")).Concat(invite("two@mail.com")).Concat(invite("three@mail.com")).ToArray());
                Assert.Contains("alert: Invalid email", After(output, "type EmailAddressEntry nobody"));
                Assert.Contains("alert: Invitation sent", After(output, "type EmailAddressEntry one@mail.com"));
                Assert.Contains("mail: to one@mail.com", phone.BackendOutput);
                // The third invitation finds the device full, so its mail is never sent.
                Assert.Contains("alert: Too many users", After(output, "type EmailAddressEntry three@mail.com"));
                Assert.DoesNotContain("mail: to three@mail.com", phone.BackendOutput);
                // Splitting on the sign-in line and subtracting one counts its occurrences: four
                // sign-ins give five pieces, and the run must show exactly four.
                Assert.Equal(4, phone.BackendOutput.Split("sign-in: owner@mail.com").Length - 1);
            }
        }
    }
}
