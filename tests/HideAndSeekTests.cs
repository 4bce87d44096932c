/*
 * Checks that HideAndSeek reverses its own hiding only with the same key, that its salted form
 * strips cleanly, and that its MD5 hex helpers format and compare as expected.
 */
using System.Security.Cryptography;
using Xunit;

namespace Wellavio.Tests
{
    public class HideAndSeekTests
    {
        [Fact]
        public void RevealGivesBackWhatHideHid()
        {
            string hidden = HideAndSeek.Hide("user#1#Bad#(ab|cd)", "key");

            Assert.NotEqual("user#1#Bad#(ab|cd)", hidden);
            Assert.Equal("user#1#Bad#(ab|cd)", HideAndSeek.Reveal(hidden, "key"));
        }

        [Fact]
        public void RevealWithAnotherKeyGivesEmpty()
        {
            // A wrong key gives an empty string rather than an exception or garbled text.
            Assert.Equal("", HideAndSeek.Reveal(HideAndSeek.Hide("secret", "key"), "other key"));
        }

        [Fact]
        public void SaltyRevealDropsTheDateThatSaltyHideAdded()
        {
            string salted = HideAndSeek.SaltyHide("secret", "key");

            Assert.NotEqual(HideAndSeek.Hide("secret", "key"), salted);
            // A plain Reveal of a salted value keeps the added prefix, which ends in "After".
            // SaltyReveal strips it, and it returns an unsalted value whole.
            Assert.EndsWith("Aftersecret", HideAndSeek.Reveal(salted, "key"));
            Assert.Equal("secret", HideAndSeek.SaltyReveal(salted, "key"));
            Assert.Equal("plain", HideAndSeek.SaltyReveal(HideAndSeek.Hide("plain", "key"), "key"));
        }

        [Fact]
        public void Md5HashIsLowerCaseHexAndVerifiesInAnyCase()
        {
            using (MD5 md5 = MD5.Create())
            {
                // The hash is lower-case hex of the standard MD5 of "abc". Verification ignores
                // case, so the upper-case form also passes.
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", HideAndSeek.GetMd5Hash(md5, "abc"));
                Assert.True(HideAndSeek.VerifyMd5Hash(md5, "abc", "900150983CD24FB0D6963F7D28E17F72"));
                Assert.False(HideAndSeek.VerifyMd5Hash(md5, "abd", "900150983cd24fb0d6963f7d28e17f72"));
            }
        }
    }
}
