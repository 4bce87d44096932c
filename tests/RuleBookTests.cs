/*
 * Checks how RuleBook chooses a rule for a URL by pattern and priority, how its "%" patterns match
 * hosts and paths, and which preset rule books the User pseudo users carry.
 */
using Xunit;

namespace Wellavio.Tests
{
    public class RuleBookTests
    {
        /// <summary>
        /// Builds a rule with only a pattern, a classification and a priority set.
        /// </summary>
        static LinkRule Rule(string pattern, UrlMainClassificationEnum classification, int priority)
        {
            LinkRule rule = new LinkRule();
            rule.UrlPattern = pattern;
            rule.UrlMainClassification = classification;
            rule.Priority = priority;
            return rule;
        }

        [Fact]
        public void RuleForUrlTakesTheHighestPriorityRuleThatMatches()
        {
            RuleBook book = new RuleBook();
            // The empty pattern matches every URL, so at priority 0 it serves as the fallback.
            book.AddRule(Rule("", UrlMainClassificationEnum.GRANT, 0));
            book.AddRule(Rule("Site.example/%/bad", UrlMainClassificationEnum.BLOCK, 3));
            book.AddRule(Rule("site.example", UrlMainClassificationEnum.NOT_FROM_PUBLISHED, 1));

            LinkRule rule = book.RuleForUrl("www.site.example/news/bad.html", 0);

            Assert.Equal(UrlMainClassificationEnum.BLOCK, rule.UrlMainClassification);
            // The pattern shows in lower case in the description, with the priority as "p3".
            Assert.Equal("i000002-p3-B-P1V1F1M1E1T1t1 site.example/%/bad", rule.ShortDescription());
            Assert.Equal(UrlMainClassificationEnum.NOT_FROM_PUBLISHED, book.RuleForUrl("site.example/good.html", 0).UrlMainClassification);
            Assert.Equal(UrlMainClassificationEnum.NOT_FROM_PUBLISHED, book.RuleForUrl("site.example", 0).UrlMainClassification);
            // "site.example" in the path does not match a host pattern, so only the empty-pattern
            // rule applies.
            Assert.Equal(UrlMainClassificationEnum.GRANT, book.RuleForUrl("other.example/site.example", 0).UrlMainClassification);
        }

        [Fact]
        public void RuleForUrlBlocksWhenNoRuleMatches()
        {
            RuleBook book = new RuleBook();
            book.AddRule(Rule("site.example", UrlMainClassificationEnum.GRANT, 2));

            // With no matching rule, the answer is BLOCK rather than null.
            Assert.Equal(UrlMainClassificationEnum.BLOCK, book.RuleForUrl("other.example/", 0).UrlMainClassification);
        }

        [Fact]
        public void MatchPatternTakesWildcardsAndTheWwwPrefixInTheHostOnly()
        {
            Assert.True(RuleBook.N3MatchPattern("", "http://any.example/"));
            // "%" matches any run inside the host, such as "bo.", but does not reach into the
            // path. A "%" after the host spans path segments, and the extension must still match.
            Assert.True(RuleBook.N3MatchPattern("%webguard.example", "http://bo.webguard.example/x"));
            Assert.False(RuleBook.N3MatchPattern("%webguard.example", "http://site.example/webguard.example"));
            Assert.True(RuleBook.N3MatchPattern("site.example/%.pdf", "http://www.site.example/a/b.pdf"));
            Assert.False(RuleBook.N3MatchPattern("site.example/%.pdf", "http://www.site.example/a/b.html"));
            Assert.False(RuleBook.N3MatchPattern("site.example", "http://other.example/"));
            // "%%" can match nothing, so an empty URL passes, while a literal "a" needs a
            // character.
            Assert.True(RuleBook.N3MatchPattern("%%", ""));
            Assert.False(RuleBook.N3MatchPattern("a", ""));
        }

        [Fact]
        public void AllowedExtensionsAreTheFilterOwnFiles()
        {
            Assert.True(RuleBook.N3AllowedExtension("http://site.example/style.css"));
            Assert.True(RuleBook.N3AllowedExtension("http://site.example/favicon.ico"));
            Assert.False(RuleBook.N3AllowedExtension("http://site.example/page.html"));
        }
    }

    public class UserTests
    {
        [Fact]
        public void PseudoUserWithoutLoginTurnsRulesOffButKeepsTheIspRules()
        {
            // Without a login, every URL gets TURN_OFF_RULES except the listed provider and mail
            // hosts, which stay NON_OPERATIONAL, and the back-office host, which stays
            // ALWAYS_GRANT.
            RuleBook rules = User.PseudoUserNoLogin().mRules;

            Assert.Equal(UrlMainClassificationEnum.TURN_OFF_RULES, rules.RuleForUrl("news.example/", 0).UrlMainClassification);
            Assert.Equal(UrlMainClassificationEnum.NON_OPERATIONAL, rules.RuleForUrl("start.013.net/", 0).UrlMainClassification);
            Assert.Equal(UrlMainClassificationEnum.NON_OPERATIONAL, rules.RuleForUrl("mail.webguard.example/", 0).UrlMainClassification);
            Assert.Equal(UrlMainClassificationEnum.ALWAYS_GRANT, rules.RuleForUrl("bo.webguard.example/", 0).UrlMainClassification);
        }

        [Fact]
        public void PseudoUsersForRestartingAndAfterFailureKeepToPublishedSites()
        {
            User restarting = User.PseudoUserForRestarting();
            User failed = User.PseudoUserAfterFailedLogin("wrong password");

            // Both pseudo users allow only published sites. Only the failed-login one records a
            // reason and keeps the provider hosts NON_OPERATIONAL.
            Assert.Equal(UrlMainClassificationEnum.NOT_FROM_PUBLISHED, restarting.mRules.RuleForUrl("news.example/", 0).UrlMainClassification);
            Assert.Equal(UrlMainClassificationEnum.NOT_FROM_PUBLISHED, failed.mRules.RuleForUrl("news.example/", 0).UrlMainClassification);
            Assert.Equal(UrlMainClassificationEnum.NON_OPERATIONAL, failed.mRules.RuleForUrl("prov.bezeq.co.il/", 0).UrlMainClassification);
            Assert.Equal("", restarting.ReasonForFailedLogin);
            Assert.Equal("wrong password", failed.ReasonForFailedLogin);
        }

        [Fact]
        public void OnSaveWritesNameHashedPasswordAndUserID()
        {
            User user = new User("dana", "pw");
            user.WellavioUserID = 42;

            // The password appears as a 32-character hex hash rather than as "pw".
            Assert.Equal("<CurrentUser> Name=dana Password=8f455db12bc0344f63fdd22900915534 UserID=42 </CurrentUser>", user.OnSave());
        }
    }

    /// <summary>N3SetUser changes User.CurrentUser, which the word filter reads.</summary>
    [Collection("DirtyWords")]
    public class SetUserTests
    {
        [Fact]
        public void N3SetUserRestartsAndPreparesTheOfflineUser()
        {
            User.N3SetUser("dana", "pw");

            // The current user becomes the restarting pseudo user, while the given name and
            // password wait in N3OfflineUserInPreperation.
            Assert.Equal("Pseudo User for Restarting", User.CurrentUser.UserName);
            Assert.Equal("dana", User.N3OfflineUserInPreperation.UserName);
            Assert.Equal("pw", User.N3OfflineUserInPreperation.Password);
        }
    }
}
