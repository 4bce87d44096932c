/*
 * Holds a user's link rules and chooses the one that governs a URL. AddRule lowercases each
 * pattern, numbers the rule and tracks the highest priority seen. RuleForUrl then scans priorities
 * from that maximum down to 0 and returns the first rule, in insertion order, whose pattern
 * N3MatchPattern accepts; when none matches it returns a fresh BLOCK rule. Patterns are plain text
 * split by '%' wildcards, and the first fragment has to lie in the host part of the URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Wellavio
{
    class RuleBook : IDisposable
    {
        public List<LinkRule> mRules;
        /// <summary>
        /// This is -1 until a rule is added, and RuleForUrl's loop does not run while it stays
        /// negative.
        /// </summary>
        public int MaxPriority;
        public bool N3AskServer;

        public RuleBook()
        {
            string loggingFunctionnName = "ArARS";
            try
            {
                // Create an array of LinkRule objects.
                this.mRules = new List<LinkRule>();
                this.MaxPriority = -1;
                this.N3AskServer = false;
            }
            catch (Exception e) 
            {
                Log.Entry(loggingFunctionnName + "0" + " " + e.Message);
            }
        }

        #region IDisposable Methods

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Cleanup();
        }
        private void Cleanup()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public LinkRule RuleForUrl(String url, int sessionID)
        {
            string loggingFunctionnName = "ArRFU";
            int loggingID = 0;

            try
            {
                String url_http = "http://" + url.ToLower();
                String url_www = "http://www." + url.ToLower();

                // Higher priorities are tried first, and within one priority the rule added
                // earlier wins; rules with a priority below 0 are never reached.
                for (int priority = this.MaxPriority; priority >= 0; priority--)
                {
                    foreach (LinkRule rule in this.mRules)
                    {
                        if (rule.Priority == priority && (N3MatchPattern(rule.UrlPattern, url_http) || N3MatchPattern(rule.UrlPattern, url_www)))
                        {
                            Log.DebugEntry(loggingFunctionnName + loggingID + " " + "SessionID:" + sessionID + " " + "Matched rule " + rule.ShortDescription());
                            return (rule);
                        }
                    }
                }

                Log.DebugEntry(loggingFunctionnName + loggingID + " " + "Did not match url even by default rule. oyoyoy. " + url);
                // When nothing matches, not even an empty default pattern, a new BLOCK rule is
                // returned; its priority stays -1 and it is not added to the book.
                LinkRule newRule = new LinkRule();
                newRule.UrlMainClassification = UrlMainClassificationEnum.BLOCK;
                return newRule;
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            // Null comes back only after a logged exception, such as one caused by a null url.
            return null;
        }

        public void AddRule(LinkRule rule)
        {
            string loggingFunctionnName = "ArADR";
            int loggingID = 0;

            try
            {
                // Lowercasing here pairs with the lowercased URL in RuleForUrl. A null rule or
                // null pattern throws, and the error is only logged.
                rule.UrlPattern = rule.UrlPattern.ToLower();
                this.mRules.Add(rule);
                // Count is read after Add, so the first rule gets index 1.
                rule.index = this.mRules.Count;
                if (this.MaxPriority < rule.Priority)
                {
                    this.MaxPriority = rule.Priority;
                }
                Log.DebugEntry(loggingFunctionnName + loggingID + " " + "Added rule " + rule.ShortDescription());
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }
        }

        public void AddISPMessagesRules()
        {
            string loggingFunctionnName = "RbISP";
            int loggingID = 0;

            try
            {
                LinkRule rule;
                
                // The fixed host patterns at priority 5 are classed NON_OPERATIONAL, so they take
                // precedence over an empty-pattern default rule at priority 0.
                rule = new LinkRule();
                rule.UrlPattern = "start.013.net";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 5;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "prov.bezeq.co.il";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 5;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "online.bezeqint.net";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 5;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "203.0.113.32";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 5;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "orange.co.il/isp/";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 5;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "close.moreshet.co.il/";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 5;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "bo.webguard.example";
                // This grant at priority 7 outranks the priority-6 wildcard rule below. That rule
                // also matches this host, because its leading '%' lets the fragment start anywhere
                // in the host.
                rule.UrlMainClassification = UrlMainClassificationEnum.ALWAYS_GRANT;
                rule.Priority = 7;
                this.AddRule(rule);

                rule = new LinkRule();
                rule.UrlPattern = "%webguard.example";
                rule.UrlMainClassification = UrlMainClassificationEnum.NON_OPERATIONAL;
                rule.Priority = 6;
                this.AddRule(rule);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }
        }

        /// <summary>
        /// Returns true when the pattern's '%'-separated fragments occur in the URL in order and
        /// the first fragment lies in the host. Any exception is logged and gives false.
        /// </summary>
        public static bool N3MatchPattern(String pattern, String url)
        {
            string loggingFunctionnName = "Rb3MP";
            int loggingID = 0;

            try
            {
                // An empty pattern matches every URL, which makes it the catch-all of a priority-0
                // default rule.
                if (pattern == "") return (true);

                // An empty URL matches only a pattern made of '%' signs alone.
                if (url == "")
                {
                    if (pattern.Replace("%", "") == "")
                        return (true);
                    else
                        return (false);
                }
            
                String[] ParamParts = pattern.Split('%');
                if (ParamParts.Length == 0)
                {
                    return (true);
                }

                // Match the HTTP protocol prefix that was only given by the user in the GUI
                if (!url.StartsWith("www." + ParamParts[0]) &&
                    !url.Contains("://" + "www." + ParamParts[0]) &&
                    !url.StartsWith(ParamParts[0]) &&
                    !url.Contains("://" + ParamParts[0]))
                {
                    return (false);
                }
            
                // Do the rest of the matching
                bool is_first = true;
                // Each search resumes at the start of the previous match, so the fragments must
                // appear in pattern order. Empty fragments from doubled or edge '%' signs are
                // skipped without clearing is_first.
                int InputParamStart = 0;
                foreach (String param in pattern.Split('%'))
                {
                    if (param.Length == 0) continue;
                    InputParamStart = url.IndexOf(param, InputParamStart);
                    if (InputParamStart == -1)
                    {
                        return (false);
                    }
                    if (is_first && (url.IndexOf("/", 8) >= 0) && (url.IndexOf("/", 8) <= InputParamStart)) //8 = strlen("http://")+1
                    {
                        return (false);
                    }

                    is_first = false;
                }
                return (true);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns true when the URL ends with one of the listed stylesheet, script, cabinet,
        /// revocation-list, component or favicon suffixes. A null url is logged and gives false.
        /// </summary>
        public static bool N3AllowedExtension(String url)
        {
            string loggingFunctionnName = "RbEXT";
            try
            {
                if (url.EndsWith(".css") ||
                    url.EndsWith(".js") ||
                    url.EndsWith(".jsp") ||
                    url.EndsWith(".cab") ||
                    url.EndsWith(".crl") ||
                    url.EndsWith(".htc") ||
                    url.EndsWith("favicon.ico")
                    )
                {
                    return (true);
                }
                else
                {
                    return (false);
                }
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + 0 + " " + e.Message);
            }

            return (false);
        }
    };
}
