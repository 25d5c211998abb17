/*
 * Checks that MembershipFaultToStringConverter gives each account-creation failure its own
 * localized format string, whose placeholder receives the line break. It also checks that
 * CulturedStringManager falls back to English for a culture without resources of its own.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web.Security;
using RenmeVio.Localization;
using Xunit;

namespace RenmeVio.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void EachMembershipStatusGetsItsOwnMessageWithALineBreakInAnyCulture()
        {
            var mapped = new[] { MembershipCreateStatus.DuplicateEmail, MembershipCreateStatus.DuplicateUserName,
                MembershipCreateStatus.InvalidEmail, MembershipCreateStatus.InvalidPassword, MembershipCreateStatus.InvalidUserName };
            // As WindowMain does: the message gets the line break through string.Format.
            var texts = mapped.Select(s => string.Format(MembershipFaultToStringConverter.GetErrorMessage(s), Environment.NewLine)).ToList();
            string general = string.Format(MembershipFaultToStringConverter.GetErrorMessage(MembershipCreateStatus.ProviderError), Environment.NewLine);

            // Five mapped statuses plus the general message make six distinct texts, so no two
            // statuses share a message.
            Assert.Equal(6, texts.Concat(new[] { general }).Distinct().Count());
            Assert.All(texts.Concat(new[] { general }), t => Assert.Contains(Environment.NewLine, t));
            // ProviderError, which is not among the mapped statuses, gets the general
            // account-problem string.
            Assert.Equal(CulturedStringManager.Source.Communication_Err_UserAccountProblem,
                MembershipFaultToStringConverter.GetErrorMessage(MembershipCreateStatus.ProviderError));

            // A culture with no resources of its own falls back to the English strings.
            try
            {
                CulturedStringManager.SetCurrentCulture(new CultureInfo("de-DE"));
                Assert.Equal(texts[0], string.Format(MembershipFaultToStringConverter.GetErrorMessage(mapped[0]), Environment.NewLine));
            }
            finally
            {
                // Passing null afterwards keeps de-DE from carrying over into the tests that
                // follow.
                CulturedStringManager.SetCurrentCulture(null);
            }
        }
    }
}
