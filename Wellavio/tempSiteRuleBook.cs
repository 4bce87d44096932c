/*
 * Collects one site's link rules in memory, then swaps them into a shared ServerRuleBook in one
 * step. addRule stores each rule in a private RuleBook and records a domain-plus-priority key and
 * the highest priority. It also routes marker URLs into nested tempSiteRuleBook instances keyed by
 * type, or into a set of category rule strings. commit() should run after all adds: it diffs the
 * collected keys against the site's stored ones, updates the domain map, replaces the site's rule
 * book, then commits each nested book under its own type name.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Wellavio
{
    // for custom rules that need to be aggregated before they are committed
    class tempSiteRuleBook
    {
        /// <summary>
        /// Rules gathered so far; commit calls GenerateFancyLists on it and assigns it to the
        /// site's siteRuleBook.
        /// </summary>
        RuleBook rb;
        /// <summary>
        /// Keys are the extracted domain, a colon, then the priority, so one domain seen at
        /// priorities 1 and 3 gives two keys; commit compares this set with the stored one.
        /// </summary>
        HashSet<string> domains;
        int SiteID;

        /// <summary>
        /// Starts at 0, so rules with negative priorities never lower it; commit raises the server
        /// book's maximum to this value when it is larger.
        /// </summary>
        int maxPriority;
        // due to aggregation, we need to keep track of lists of url specific rules
        Dictionary<string, tempSiteRuleBook> specialRules;
        /// <summary>
        /// Whole category rule URL strings; passed to addCatBasedRuleHashSet on commit, and only
        /// when at least one was collected.
        /// </summary>
        HashSet<string> catBasedRuleMap;

        /// <summary>
        /// SiteID decides which site entry commit replaces in the server book; nested books reuse
        /// this constructor with a rule's SiteIdInDB.
        /// </summary>
        public tempSiteRuleBook(int SiteID)
        {
            rb = new RuleBook(false, -1, "Server");
            domains = new HashSet<string>();
            this.SiteID = SiteID;
            maxPriority = 0;
            specialRules = new Dictionary<string, tempSiteRuleBook>();

            catBasedRuleMap = new HashSet<string>();
        }
        public int getMaxPriority()
        {
            return maxPriority;
        }
        /// <summary>
        /// Sets the value as given, even if lower; addSpecialRule only calls it after checking the
        /// new value is larger.
        /// </summary>
        public void setMaxPriority(int max)
        {
            maxPriority = max;
        }
        public RuleBook getRuleBook()
        {
            return rb;
        }
        public HashSet<string> getDomains()
        {
            return domains;
        }

        /// <summary>
        /// The rule goes into this book before the marker checks, and any exception is logged and
        /// swallowed, so the caller never sees a failure.
        /// </summary>
        public void addRule(LinkRule lr)
        {
            int logSection = 0;
            try
            {
                // For example, priority 5 gives the domain followed by ":5"; addSpecialRule builds
                // the same key format, which commit then diffs.
                string urlPattern = ServerRuleBook.getDomain(lr.UrlPattern) + ":" + lr.Priority;
                int priority = lr.Priority;
                if (priority > maxPriority)
                    maxPriority = priority; // keep track of the max priority
                rb.AddRule(lr);

                // The check keeps the log message to the first time a key appears.
                if (!domains.Contains(urlPattern))
                {
                    domains.Add(urlPattern);
                    StoredLog.Log("TSARl000a", "Adding new domain to SiteList update. $0", LogEventType.Info, -1, urlPattern);
                }

                // handle special rules
                try
                {
                    // Matching ignores case, and the checks are not exclusive: a URL containing
                    // several markers is handled by every matching branch. The original rule also
                    // stays in the main book. Failures here have their own catch, so the main rule
                    // already added is kept.
                    if (lr.UrlPattern.ToLower().Contains("special.enativ.com/redirect"))
                    {
                        StoredLog.Log("TSARl000b", "Processing redirection following rule Temporary Rulebook: $0", LogEventType.Info, -1, false, 0, lr.UrlPattern);
                        // Keeps everything after the first "=", e.g. a pattern ending "?to=abc"
                        // gives "abc"; with no "=", IndexOf returns -1 and the whole pattern is
                        // kept.
                        string redirrectionUrl = lr.UrlPattern.Substring((lr.UrlPattern.IndexOf("=") + 1));
                        LinkRule redirrectRule = new LinkRule();
                        redirrectRule.UrlPattern = redirrectionUrl;
                        // Derived rules always get priority 1, whatever the source rule's
                        // priority, so their nested keys end in ":1".
                        redirrectRule.Priority = 1;
                        redirrectRule.SiteIdInDB = lr.SiteIdInDB;
                        addSpecialRule("redirect", redirrectRule);
                    }
                    if (lr.UrlPattern.ToLower().Contains("special.enativ.com/sitecatrule"))
                    {
                        StoredLog.Log("TSARl000c", "Processing site cat rule Temporary Rulebook: $0", LogEventType.Info, -1, false, 0, lr.UrlPattern);
                        // Keeps the query part after the first "?"; with no "?" the whole pattern
                        // is passed on.
                        string siteRule = lr.UrlPattern.Substring((lr.UrlPattern.IndexOf("?") + 1));
                        siteBasedCATRules sbsr = new siteBasedCATRules();
                        sbsr.Priority = 1;
                        // setValues receives the query text; the next log shows the UrlPattern the
                        // object holds afterwards.
                        sbsr.setValues(siteRule);
                        sbsr.SiteIdInDB = lr.SiteIdInDB;
                        StoredLog.Log("TSARl000d", "Processing site cat rule Temporary Rulebook2: $0", LogEventType.Info, -1, false, 0, sbsr.UrlPattern);
                        addSpecialRule("siteCatRules", sbsr);
                    }
                    if (lr.UrlPattern.ToLower().Contains("special.enativ.com/specialquoterule"))
                    {
                        StoredLog.Log("TSARl000e", "Processing Rule To Scan for Quoted Content rule Temporary Rulebook: $0", LogEventType.Info, -1, false, 0, lr.UrlPattern);
                        string siteQuotedRule = lr.UrlPattern.Substring((lr.UrlPattern.IndexOf("?") + 1));
                        siteBasedQuotedSpecialRules dqbsr = new siteBasedQuotedSpecialRules();
                        dqbsr.Priority = 1;
                        dqbsr.setValues(siteQuotedRule);
                        dqbsr.SiteIdInDB = lr.SiteIdInDB;
                        addSpecialRule("specialQuoteRules", dqbsr);
                    }
                    if (lr.UrlPattern.ToLower().Contains("special.enativ.com/skintonedatauriurl"))
                    {
                        // Two cuts: first after the first "?", then after the first "=" in that
                        // remainder, e.g. "?u=abc" gives "abc".
                        string temp = lr.UrlPattern.Substring((lr.UrlPattern.IndexOf("?") + 1));
                        string skintoneDataURIurl = temp.Substring((temp.IndexOf("=") + 1));
                        LinkRule skintoneDataURIRule = new LinkRule();
                        skintoneDataURIRule.Priority = 1;
                        skintoneDataURIRule.UrlPattern = skintoneDataURIurl;
                        skintoneDataURIRule.SiteIdInDB = lr.SiteIdInDB;
                        StoredLog.Log("TSARl0011", "Processing Rule To skintone data uri rule Temporary Rulebook: $0", LogEventType.Info, -1, false, 0, skintoneDataURIRule.UrlPattern);
                        addSpecialRule("skintoneDataURIs", skintoneDataURIRule);
                    }
                    if (lr.UrlPattern.ToLower().Contains("special.enativ.com/catrule"))
                    {
                        StoredLog.Log("TSARl0012", "Processing CAT based rule: $0", LogEventType.Verbose, -1, false, 0, lr.UrlPattern);
                        // Category rules are not turned into LinkRules; the full pattern string is
                        // kept as is.
                        addCatBasedRule(lr.SiteIdInDB, lr.UrlPattern);
                    }
                }
                catch (Exception ex)
                {
                    StoredLog.Log("TSARl0007", "Exception while processing special rule $2: $1", LogEventType.Info, -1, true, 0, ex.Message, lr.UrlPattern);
                }

            }
            catch (Exception ex)
            {
                StoredLog.Log("TSARl0013", "Exception Adding rule: $0", LogEventType.Info, -1, true, logSection, ex.Message);
            }
        }
        /// <summary>
        /// Repeats addRule's key and priority bookkeeping on a nested book per type, without
        /// rerunning the marker checks. A nested book is created on first use with that rule's
        /// SiteIdInDB as its site, so it keeps the first rule's site id for its type.
        /// </summary>
        public void addSpecialRule(String type, LinkRule lr)
        {
            try
            {
                if (!specialRules.ContainsKey(type))
                {
                    specialRules.Add(type, new tempSiteRuleBook(lr.SiteIdInDB));
                }
                tempSiteRuleBook trb = specialRules[type];

                string urlPattern = ServerRuleBook.getDomain(lr.UrlPattern) + ":" + lr.Priority;
                int priority = lr.Priority;
                if (priority > trb.getMaxPriority())
                    trb.setMaxPriority(priority); // keep track of the max priority
                trb.getRuleBook().AddRule(lr);
                if (!trb.getDomains().Contains(urlPattern))
                {
                    trb.getDomains().Add(urlPattern);
                    StoredLog.Log("TSASR0000", "Adding new domain to SiteList update. $0", LogEventType.Info, -1, urlPattern);
                }
            }
            catch (Exception ex)
            {
                StoredLog.Log("TSASR0001", "Exception Adding rule: $0", LogEventType.Info, -1, true, 0, ex.Message);
            }
        }
        /// <summary>
        /// An empty or null type targets the default server book and afterwards commits every
        /// nested book under its key. A non-empty type targets ServerRuleBook.getRuleBook(type) and
        /// skips nested books, so nested commits never go deeper.
        /// </summary>
        public void commit(String type)
        {
            int logSection = 0;
            try
            {
                List<String> hadHashSetChanges = new List<String>();
                List<String> hadHashSetRemove = new List<String>();
                ServerRuleBook serverRulebook = ServerRuleBook.getRuleBook();
                if (type != null && type != "")
                {
                    serverRulebook = ServerRuleBook.getRuleBook(type);
                    StoredLog.Log("TSCom0000", "Committing key: $0", LogEventType.Info, -1, true, -1, type + " " + rb.AllTheRules.Count + "  " + SiteID);
                }
                // A site with no stored book starts from a fresh siteRuleBook, so every collected
                // key counts as added.
                siteRuleBook srb = serverRulebook.getSiteRuleBook(SiteID);
                if (srb == null)
                {
                    srb = new siteRuleBook();
                }

                // Example diff: stored {a:1, b:2} and collected {a:1, c:1} give added [c:1] and
                // removed [b:2].
                HashSet<string> oldDomains = srb.domains;
                foreach (string domainPriority in domains)
                {
                    if (!oldDomains.Contains(domainPriority))
                    {
                        hadHashSetChanges.Add(domainPriority);
                    }
                }
                foreach (string domainPriority in oldDomains)
                {
                    if (!domains.Contains(domainPriority))
                    {
                        hadHashSetRemove.Add(domainPriority);
                    }
                }

                DateTime lastModified = DateTime.Now;
                srb.lastModified = lastModified;
                srb.domains = domains;
                // Removed keys are cleared from the domain map before the new site book is set,
                // and added keys are mapped only after it.
                serverRulebook.removeFromDomainMap(SiteID, hadHashSetRemove);

                // Lists are generated once here, just before the rule book is attached to the site
                // entry.
                rb.GenerateFancyLists();
                srb.rb = rb;
                int maxPriority = this.maxPriority;
                if (serverRulebook.getMaxPriority() < maxPriority)
                    serverRulebook.setMaxPriority(maxPriority);

                serverRulebook.setSiteRuleBook(SiteID, srb); // replace entire rule book with rule specific information
                serverRulebook.addToDomainMap(SiteID, hadHashSetChanges); // add to domain map for all instances that have changed
                if (type == null || type == "") // if the type is specified, that means we don't want to commit the special things
                {
                    foreach (String key in specialRules.Keys)
                    {
                        specialRules[key].commit(key);
                        StoredLog.Log("TSCom0001", "Committing key: $0", LogEventType.Info, -1, true, -1, key);
                    }
                }
                // Skipped when empty, so no category set is sent for sites without category rules.
                if (catBasedRuleMap.Count > 0)
                {
                    serverRulebook.addCatBasedRuleHashSet(SiteID, catBasedRuleMap);
                }
            }
            catch (Exception ex)
            {
                StoredLog.Log("TSCom0002", "Exception Commiting RuleBook: $0", LogEventType.Info, -1, true, logSection, ex.Message);
            }
        }
        public void commit()
        {
            commit(""); // default option is to commit the main rulebook eg. not the special "types"
        }

        /// <summary>
        /// Keeps each distinct rule string once.
        /// </summary>
        public void addCatBasedRule(int siteID, string rule)
        {
            if (!catBasedRuleMap.Contains(rule))
            {
                catBasedRuleMap.Add(rule);
            }
        }
    }
}
