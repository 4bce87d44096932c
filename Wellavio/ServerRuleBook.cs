/*
 * Keeps the server's URL rule index: each rule is filed under the site ID that owns it and indexed
 * by a 'domain:priority' key built with getDomain. Because of this index, a lookup only tries the
 * sites that have rules for the URL's domain, plus the sites whose patterns give no host. One
 * static top-level instance, created by init or getRuleBook(), holds six named sub-books of the
 * same class. addRule copies special marker patterns into the redirect, siteCatRules,
 * specialQuoteRules or skintoneDataURIs sub-books, and lookUpSpecialRules queries them. lookUp
 * scans priorities from the highest one seen downwards; normal lookups read per-user site lists
 * that are cached in serverUserSettings and rebuilt when the domainMap timestamps are newer. A
 * separate auto-rule layer, keyed by exact pattern and looked up through LinkRule.SimpleURL, sits
 * alongside a per-site store of category rule strings.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Microsoft.Win32;
using System.Management;
using System.ServiceModel;
using System.IdentityModel.Tokens;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Diagnostics.Eventing.Reader;
using System.Collections.Generic;
using System.Web.Caching;

namespace Wellavio
{
    class ServerRuleBook
    {
        /// <summary>
        /// Highest Priority that addRule has seen, and the start of lookUp's descending scan. Keys
        /// added through addToDomainMap with a higher priority are therefore never reached. On an
        /// empty book it stays 0, and lookUp returns null at once.
        /// </summary>
        private int maxPriority = 0;
        /// <summary>
        /// Key is getDomain(pattern) + ':' + priority, e.g. 'filterhost.example:6'. The value holds
        /// the site IDs owning rules under that key and the time that list last changed. Keys
        /// starting with 'noHost:' collect sites whose patterns give no usable domain; those sites
        /// are tried for every URL at that priority.
        /// </summary>
        private Dictionary<string, domainMapItem> domainMap;
        /// <summary>
        /// Maps a site ID (LinkRule.SiteIdInDB) to that site's rules and to the domainMap keys
        /// those rules produced.
        /// </summary>
        private Dictionary<int, siteRuleBook> sitesRuleBook;
        /// <summary>
        /// Filled only in the top instance. The sub-books it holds keep this dictionary empty, so
        /// addSpecialRule called on them does nothing and special rules never nest.
        /// </summary>
        private Dictionary<string, ServerRuleBook> specialRuleBook;
        /// <summary>
        /// Auto rules per site ID, keyed by the exact UrlPattern string, so each site holds at most
        /// one auto rule per pattern.
        /// </summary>
        private Dictionary<int, Dictionary<string, LinkRule>> siteBasedAutoRules;
        /// <summary>
        /// Maps the bare getDomain result (no priority suffix) to the site IDs with auto rules
        /// there; the key 'noHost' collects the hostless ones.
        /// </summary>
        private Dictionary<string, HashSet<int>> domainMapForAutoRules;
        /// <summary>
        /// Maps a site ID to its category rule strings; getCatBasedRules merges the sets of all of
        /// a user's sites.
        /// </summary>
        private Dictionary<int, HashSet<string>> catBasedRuleMap;
        /// <summary>
        /// The shared top-level book. The per-user cache checks compare against its timestamps even
        /// when they are called on another instance.
        /// </summary>
        private static ServerRuleBook baseRuleBook = null;
        /// <summary>
        /// Time of the last change to any 'noHost:' site list. It stays at DateTime.MinValue until
        /// the first such change, so before then every user cache time counts as current.
        /// </summary>
        private DateTime lastNoHostUpdate;


        /// <summary>
        /// top=true builds the shared book with its six named sub-books; top=false builds a plain
        /// book, which is what those sub-books are, so nesting stops at one level.
        /// </summary>
        private ServerRuleBook(bool top)
        {
            try
            {
                domainMap = new Dictionary<string, domainMapItem>();
                sitesRuleBook = new Dictionary<int, siteRuleBook>();
                specialRuleBook = new Dictionary<string, ServerRuleBook>();
                siteBasedAutoRules = new Dictionary<int, Dictionary<string, LinkRule>>();
                domainMapForAutoRules = new Dictionary<string, HashSet<int>>();
                catBasedRuleMap = new Dictionary<int, HashSet<string>>();
                maxPriority = 0;

                if (top)
                {
                    specialRuleBook.Add("redirect", new ServerRuleBook(false));
                    specialRuleBook.Add("siteCatRules", new ServerRuleBook(false));
                    specialRuleBook.Add("specialQuoteRules", new ServerRuleBook(false));
                    specialRuleBook.Add("quotedScrapeRules", new ServerRuleBook(false));
                    specialRuleBook.Add("skintoneDataURIs", new ServerRuleBook(false));

                    specialRuleBook.Add("catBasedRules", new ServerRuleBook(false));
                }
            }
            catch (Exception exc)
            {
                // The book keeps whatever collections were created before the failure, and no
                // exception reaches the caller.
                StoredLog.Log("SrSrb0000", "Exception Creation Server Rule Book: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
        }

        /// <summary>
        /// Creates the top book once; later calls keep the existing instance with all its rules.
        /// AddISPMessagesRules and getRuleBook(type) read baseRuleBook directly, so this method or
        /// getRuleBook() must have run first.
        /// </summary>
        public static void init()
        {
            Exception exc = null;
            try
            {
                if (baseRuleBook == null)
                {
                    baseRuleBook = new ServerRuleBook(true);
                }
            }
            catch (Exception exc_)
            {
                exc = exc_;
                StoredLog.Log("SrIni0000", "Exception Initiating Server Rule Book: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
        }

        /// <summary>
        /// Reduces a URL or rule pattern to a lowercase shortened domain, or to 'noHost' when none
        /// can be taken, so that rules and lookups meet under the same key. Returns null only when
        /// an exception is caught, for example for a null url.
        /// </summary>
        public static String getDomain(String url)
        {
            // Number of trailing labels to keep: two, unless the label tests below choose three.
            int LTrim = 2;
            String origURL = url;
            try
            {
                url = url.ToLower();

                if (url.Contains("://"))
                {
                    int ind = url.IndexOf("://");
                    url = url.Substring(ind + 3);
                }


                // Removes leading slashes from scheme-relative forms like '//example.com'; a
                // single slash is kept when it is the whole string.
                while (url.Length > 1 && url.Substring(0, 1).Equals("/"))
                {
                    url = url.Substring(1);
                }

                // Trims one leading '%' or '.' and one trailing '%', so a wildcard pattern such as
                // '%filterhost.example' maps to the same domain as a real URL on that host.
                if (url.StartsWith("%"))
                {
                    url = url.Substring(1);
                }
                if (url.StartsWith("."))
                {
                    url = url.Substring(1);
                }
                if (url.EndsWith("%"))
                {
                    url = url.Substring(0, url.Length - 1);
                }

                String[] urlParts = null;

                if (url.Contains("/"))
                {
                    urlParts = url.Split(new char[] { '/', '\u0002' });
                    url = urlParts[0];
                }

                urlParts = url.Split(new char[] { '.' });
                int UrlPartsLength = urlParts.Length;
                if (UrlPartsLength > 2)
                {
                    if (urlParts[UrlPartsLength - 2].Equals("com")
                        || urlParts[urlParts.Length - 2].Equals("co")
                        || urlParts[urlParts.Length - 2].Equals("gov")
                        || urlParts[urlParts.Length - 2].Equals("org")
                        || urlParts[urlParts.Length - 2].Equals("edu")
                        || urlParts[urlParts.Length - 2].Equals("net"))
                    {
                        if (urlParts.Length > 2)
                        {
                            LTrim = 3;
                        }
                    }
                    if (urlParts[urlParts.Length - 1].Equals("com")
                        || urlParts[urlParts.Length - 1].Equals("gov")
                        || urlParts[urlParts.Length - 1].Equals("org")
                        || urlParts[urlParts.Length - 1].Equals("edu")
                        || urlParts[urlParts.Length - 1].Equals("net"))
                    {
                        LTrim = 2;
                    }
                }

                int length = urlParts.Length;
                if (length <= 1)
                {
                    return "noHost";
                }
                else if (length <= LTrim)
                {
                }
                else
                {
                    url = "";
                    for (int j = 0; j < LTrim; j++)
                    {
                        url = url + "." + urlParts[urlParts.Length + (j - LTrim)];
                    }
                    if (url.StartsWith(".")) { url = url.Substring(1); }
                }
                if (url.StartsWith("%"))
                {
                    url = url.Substring(1);
                }

                if (!url.EndsWith(".%") && !url.EndsWith("."))
                {
                    if (url.EndsWith("%")) { url = url.Substring(0, url.Length - 1); }


                    // A domain that first appears after an '=' is a query value, not the host. For
                    // 'a=b.example.com' the result 'example.com' sits at index 4, after the '=' at
                    // index 1, so 'noHost' is returned. origURL keeps its original case: if the
                    // domain appears there only with capitals, IndexOf gives -1 and this test does
                    // not fire.
                    if ((origURL.IndexOf("=") >= 0) && (origURL.IndexOf("=") < origURL.IndexOf(url)))
                    {
                        return "noHost";
                    }
                    // A '%' still inside the domain marks a wildcard within the host, so such a
                    // pattern is filed under 'noHost' and tried for every URL.
                    if ((url.Contains("%")))
                    {
                        return "noHost";
                    }
                    return url;
                }
                else
                {
                    return "noHost";
                }


            }
            catch (Exception exc)
            {
                StoredLog.Log("SrGDm0000", "Exception Extracting domain: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns one of the top book's named sub-books. A missing init (null baseRuleBook) and an
        /// unknown type both end in the catch and return null.
        /// </summary>
        public static ServerRuleBook getRuleBook(String type)
        {
            try
            {
                return baseRuleBook.specialRuleBook[type];
            }
            catch (Exception exc)
            {
                StoredLog.Log("SrGSR0002", "Exception Getting Server Special Rule Book: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Creates the top book lazily, as init does, and returns it; returns null only if
        /// construction throws.
        /// </summary>
        public static ServerRuleBook getRuleBook()
        {
            Exception exc = null;
            try
            {
                if (baseRuleBook == null)
                {
                    baseRuleBook = new ServerRuleBook(true);
                }

                return baseRuleBook;
            }
            catch (Exception exc_)
            {
                exc = exc_;
                StoredLog.Log("SrGSR0000", "Exception Getting Server Rule Book: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
            return null;
        }

        public int getMaxPriority()
        {
            return maxPriority;
        }

        public void setMaxPriority(int maxPriority)
        {
            this.maxPriority = maxPriority;
        }



        /// <summary>
        /// Adds fixed local rules to the top book: several pages classified Scrappable at priority
        /// 5 or 6, and one BO rule at priority 7, which lifts maxPriority to at least 7. SiteIdInDB
        /// is left as a new LinkRule sets it, so all of these rules share that site ID. If init has
        /// not run, the first addRule call throws on the null book and no rules are added.
        /// </summary>
        public static void AddISPMessagesRules()
        {
            ServerRuleBook camouflageRB = null;
            LinkRule lr = null;
            Exception exc = null;

            try
            {
                camouflageRB = baseRuleBook;
                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;

                lr.UrlPattern = "start.013.net";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "prov.bezeq.co.il";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "online.bezeqint.net";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "203.0.113.32";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "orange.co.il/isp/";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "close.moreshet.co.il/";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "okmail.co.il/";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 5;
                camouflageRB.addRule(lr);


                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "bo.filterhost.example";
                lr.UrlMainClassification = UrlMainClassificationEnum.BO;
                lr.Priority = 7;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                // A full image URL is reduced to its domain for the index key, here
                // 'designstudio.example:6', while the site book receives the whole LinkRule.
                lr.UrlPattern = "http://www.designstudio.example/filter/images/blocked_bg2.jpg";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 6;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "http://www.designstudio.example/filter/images/doors2.jpg";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 6;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "http://www.filterhost-us.example/images/headline_gr.jpg";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 6;
                camouflageRB.addRule(lr);

                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                // The leading '%' makes this a domain-wide pattern: getDomain files it under
                // 'filterhost.example:6'.
                lr.UrlPattern = "%filterhost.example";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 6;
                camouflageRB.addRule(lr);



                lr = new LinkRule();
                lr.sourceOfRule = ruleSource.LOCAL_SETTINGS;
                lr.UrlPattern = "%filterhost-us.example";
                lr.UrlMainClassification = UrlMainClassificationEnum.Scrappable;
                lr.Priority = 6;
                camouflageRB.addRule(lr);

            }
            catch (Exception exc_)
            {
                exc = exc_;
                StoredLog.Log("RbISP0000", "Exception: $0", LogEventType.HTTP_REQUEST, 0, true, 0, exc.Message);
            }
        }




        /// <summary>
        /// Files one rule in three places: in the owning site's book, under its 'domain:priority'
        /// key in domainMap, and, for the special marker patterns, as a derived rule in one of the
        /// top book's sub-books. Adding the same rule twice passes it to rb.AddRule again, while
        /// domainMap and the site's domain list ignore the repeat.
        /// </summary>
        public void addRule(LinkRule lr)
        {
            try
            {
                String dom = getDomain(lr.UrlPattern) + ":" + lr.Priority;
                int id = lr.SiteIdInDB; ;//SiteID!!
                int priority = lr.Priority;
                // Keeps maxPriority as the upper bound for lookUp's descending scan.
                if (priority > maxPriority)
                {
                    maxPriority = priority;
                }

                if (!sitesRuleBook.ContainsKey(id))
                {
                    sitesRuleBook.Add(id, new siteRuleBook());
                }
                siteRuleBook currentSRB = sitesRuleBook[id];
                currentSRB.rb.AddRule(lr);

                if (!domainMap.ContainsKey(dom))//DomainMap
                {
                    domainMap.Add(dom, new domainMapItem());
                    StoredLog.Log("SrARl000a", "Adding new domain to map. $0", LogEventType.HTTP_REQUEST, -1, dom);
                }
                // lastUpdate moves only when a site is new to this key. That time marks users'
                // cached copies from fixAndGetUserDomainList as stale. For a 'noHost:' key the
                // change also moves lastNoHostUpdate, which marks the fixAndGetUserNoHostList
                // caches as stale.
                if (!domainMap[dom].siteList.Contains(id))
                {
                    domainMap[dom].siteList.Add(id);
                    domainMap[dom].lastUpdate = DateTime.Now;
                    // The key here always carries ":priority", e.g. "noHost:5".
                    if (dom.StartsWith("noHost:"))
                    {
                        lastNoHostUpdate = DateTime.Now;
                    }
                    StoredLog.Log("SrARl0001", "Adding new siteID to domain map. $0 :", LogEventType.HTTP_REQUEST, -1, dom + " " + id);
                }
                // The site's own list of keys uses the same 'domain:priority' form as domainMap.
                if (!currentSRB.domains.Contains(dom))
                {
                    currentSRB.domains.Add(dom);
                }

                // A failure while deriving a special rule is logged here on its own, so the rule
                // already filed above stays in the regular book.
                try
                {
                    // Markers are matched case-insensitively anywhere in the pattern, and more
                    // than one block can fire for the same pattern. Each derived rule gets
                    // priority 1, which lookUp in the sub-book still reaches because its scan
                    // stops at 1.
                    if (lr.UrlPattern.ToLower().Contains("special.filterhost.example/redirect"))//Redirection Rules
                    {// Take care of Redirection Rules
                        StoredLog.Log("SrARl000b", "Processing redirection following rule Server: $0", LogEventType.HTTP_REQUEST, -1, false, 0, lr.UrlPattern);

                        String target = lr.UrlPattern.Substring(lr.UrlPattern.IndexOf("=") + 1);

                        LinkRule Redirect = new LinkRule();
                        Redirect.UrlPattern = target;
                        Redirect.Priority = 1;

                        this.addSpecialRule("redirect", Redirect);


                    }
                    if (lr.UrlPattern.ToLower().Contains("special.filterhost.example/sitecatrule"))
                    {
                        StoredLog.Log("SrARl000c", "Processing site cat rule Server: $0", LogEventType.HTTP_REQUEST, -1, false, 0, lr.UrlPattern);
                        // The text after the first '?' goes to setValues. The resulting object is
                        // passed on as a LinkRule, so the sub-book indexes it by getDomain of
                        // whatever UrlPattern it carries.
                        String code = lr.UrlPattern.Substring(lr.UrlPattern.IndexOf("?") + 1);
                        siteBasedCATRules sbcr = new siteBasedCATRules();
                        sbcr.Priority = 1;
                        sbcr.setValues(code);
                        this.addSpecialRule("siteCatRules", sbcr);
                    }
                    if (lr.UrlPattern.ToLower().Contains("special.filterhost.example/specialquoterule"))
                    {
                        StoredLog.Log("SrARl000d", "Processing Rule To Scan for Quoted Content rule Server: $0", LogEventType.HTTP_REQUEST, -1, false, 0, lr.UrlPattern);
                        String code = lr.UrlPattern.Substring(lr.UrlPattern.IndexOf("?") + 1);
                        siteBasedQuotedSpecialRules s = new siteBasedQuotedSpecialRules();
                        s.Priority = 1;
                        s.setValues(code);
                        this.addSpecialRule("specialQuoteRules", s);
                    }
                    if (lr.UrlPattern.ToLower().Contains("special.filterhost.example/skintonedatauriurl"))
                    {
                        // Takes two steps: first the part after the first '?', then the part after
                        // that part's first '='. For example, '?u=cdn.example.com/img' gives
                        // 'cdn.example.com/img'.
                        String code = lr.UrlPattern.Substring(lr.UrlPattern.IndexOf("?") + 1);
                        String target = code.Substring(code.IndexOf("=") + 1);

                        LinkRule skin = new LinkRule();
                        skin.Priority = 1;
                        skin.UrlPattern = target;

                        StoredLog.Log("SrARl0010", "Processing Rule To skintone data uri rule Server: $0", LogEventType.HTTP_REQUEST, -1, false, 0, target);
                        this.addSpecialRule("skintoneDataURIs", skin);
                    }
                }
                catch (Exception exc_)
                {
                    StoredLog.Log("SrARl0011", "Exception while processing special rule $2: $1", LogEventType.HTTP_REQUEST, -1, true, 0, exc_.Message, lr.UrlPattern);
                }

            }
            catch (Exception exc)
            {
                StoredLog.Log("SrARl0012", "Exception Adding rule: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
        }



        /// <summary>
        /// Stores a rule in the auto layer, which is kept apart from domainMap: the key has no
        /// priority suffix and maxPriority is not changed. A second rule for the same site and
        /// exact UrlPattern replaces the stored one only when the stored one has
        /// overrideWithNewScrapes set; otherwise the first rule stays.
        /// </summary>
        public void addRuleAuto(int siteID, LinkRule lr)
        {
            try
            {
                String dom = getDomain(lr.UrlPattern);


                if (!siteBasedAutoRules.ContainsKey(siteID))
                {
                    siteBasedAutoRules.Add(siteID, new Dictionary<string, LinkRule>());
                }

                Dictionary<String, LinkRule> currentDictionary = siteBasedAutoRules[siteID];

                if (!currentDictionary.ContainsKey(lr.UrlPattern))
                {
                    currentDictionary.Add(lr.UrlPattern, lr);
                    StoredLog.Log("SrAAR0004", "Adding new link to Auto. $0 $1 $2", LogEventType.HTTP_REQUEST, -1, dom, lr.UrlPattern, siteID + "");
                }
                else
                {
                    if (currentDictionary[lr.UrlPattern].overrideWithNewScrapes)
                    {
                        currentDictionary[lr.UrlPattern] = lr;
                        StoredLog.Log("SrAAR0007", "Overwriting link to Auto. $0 $1 $2", LogEventType.HTTP_REQUEST, -1, dom, lr.UrlPattern, siteID + "");
                    }
                }

                // The site is indexed under the domain even when the rule above was not replaced,
                // so it can be found from this domain either way.
                if (!domainMapForAutoRules.ContainsKey(dom))
                {
                    domainMapForAutoRules.Add(dom, new HashSet<int>());
                }
                if (!domainMapForAutoRules[dom].Contains(siteID))
                {
                    domainMapForAutoRules[dom].Add(siteID);
                }

            }
            catch (Exception exc)
            {
                StoredLog.Log("SrAAR0006", "Exception Adding rule: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
        }


        /// <summary>
        /// Finds the rule for url among the sites in userSites, trying priorities from maxPriority
        /// down to 1 and returning the first match, so a hit at a higher priority always beats any
        /// lower one. special=true reads the shared site lists as they are; special=false reads the
        /// per-user cached lists for username. Returns null when nothing matches, when maxPriority
        /// is 0, or when an exception is caught.
        /// </summary>
        public LinkRule lookUp(String url, HashSet<int> userSites, String username, int SessionID, bool special, bool useWildcards)
        {
            int origin = 0;
            try
            {
                String domain = getDomain(url);

                LinkRule res = null;

                // Priorities of 0 or below are never scanned, so rules stored with them cannot be
                // returned here.
                for (int priority = maxPriority; priority > 0; priority--)
                {


                    String dom = domain + ":" + priority;

                    HashSet<int> toTryIDs = new HashSet<int>();
                    if (domainMap.ContainsKey(dom))
                    {

                        // Special books skip per-user caching and copy the shared site lists;
                        // normal lookups copy the user's cached lists.
                        if (special)
                        {
                            toTryIDs = new HashSet<int>(domainMap[dom].siteList);

                        }
                        else
                        {
                            // fixAndGetUserDomainList first rebuilds the user's entry for this key
                            // if domainMap changed after that entry was stamped.
                            toTryIDs = new HashSet<int>(this.fixAndGetUserDomainList(username, dom));
                        }
                    }

                    if (domainMap.ContainsKey("noHost" + ":" + priority))
                    {

                        if (special)
                        {

                            foreach (int site in domainMap["noHost:" + priority].siteList)
                            {
                                if (!toTryIDs.Contains(site))
                                {
                                    toTryIDs.Add(site);
                                }
                            }
                        }
                        else
                        {
                            // The user's noHost list for this priority; it is rebuilt first when
                            // lastNoHostUpdate is not older than the user's cache time.
                            foreach (int site in this.fixAndGetUserNoHostList(username, priority))
                            {
                                if (!toTryIDs.Contains(site))
                                {
                                    toTryIDs.Add(site);
                                }
                            }
                        }


                    }

                    // Sites outside userSites are skipped even when the list includes them, and
                    // HashSet order decides which site wins when two match at the same priority.
                    // Every site ID reached here needs an entry in sitesRuleBook; otherwise the
                    // indexer throws and the whole lookup returns null through the catch.
                    foreach (int siteid in toTryIDs)
                    {
                        if (userSites.Contains(siteid))
                        {

                            LinkRule temp = null;


                            // The simple lookup is tried first; the wildcard scan runs only when
                            // it finds nothing and the caller allows wildcards.
                            temp = sitesRuleBook[siteid].rb.BinaryLookupSimpleRuleForUrl(url, SessionID, priority);

                            if (temp == null && useWildcards)
                            {
                                temp = sitesRuleBook[siteid].rb.LinearLookupWildcardRuleForUrl(url, SessionID, priority);
                            }
                            if (temp != null)
                            {
                                res = temp;
                            }

                            if (res != null)
                            {
                                break;
                            }


                        }

                    }
                    // Returning inside the priority loop keeps lower priorities from being tried
                    // once a rule is found.
                    if (res != null)
                    {
                        return res;
                    }
                }
                return res;
            }
            catch (Exception exc)
            {
                StoredLog.Log("SrLUp0010", "Exception Looking up Rule: $0", LogEventType.DATABASE_FEEDBACK, SessionID, true, origin, exc.Message);
            }
            return null;
        }


        /// <summary>
        /// Calls GenerateFancyLists on one site's book; a site ID without a book is ignored.
        /// </summary>
        public void sortRuleBook(int siteID)
        {
            try
            {
                if (sitesRuleBook.ContainsKey(siteID))
                {
                    sitesRuleBook[siteID].rb.GenerateFancyLists();
                }
            }
            catch (Exception exc)
            {
                StoredLog.Log("SrSRB0000", "Exception Sorting RuleBook: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message);
            }
        }

        /// <summary>
        /// Each site is sorted inside its own try, so a failure on one site is logged with its site
        /// ID and the remaining sites are still sorted.
        /// </summary>
        public void sortAllRuleBooks()
        {
            int origin = 0;
            try
            {
                foreach (int key in sitesRuleBook.Keys)
                {
                    try
                    {
                        sortRuleBook(key);
                    }
                    catch (Exception exc)
                    {
                        StoredLog.Log("SrSAR0001", "Exception Sorting specific RuleBooks: $0", LogEventType.HTTP_REQUEST, -1, true, origin, "SiteID:" + key + ": " + exc.Message);
                    }
                }
            }
            catch (Exception exc)
            {
                StoredLog.Log("SrSAR0000", "Exception Sorting All RuleBooks: $0", LogEventType.HTTP_REQUEST, -1, true, origin, exc.Message);
            }
        }

        public void generateUserSpecialCatRules(User user, HashSet<int> userList)
        {
        }

        /// <summary>
        /// Routes a rule to one named sub-book. An unknown type, or a call on a sub-book (whose
        /// dictionary is empty), is ignored without logging.
        /// </summary>
        public void addSpecialRule(String type, LinkRule lr)
        {
            Exception exc = null;
            try
            {
                if (specialRuleBook != null)
                {
                    if (specialRuleBook.ContainsKey(type))
                    {
                        specialRuleBook[type].addRule(lr);
                    }
                }
            }
            catch (Exception exc_)
            {
                exc = exc_;
                StoredLog.Log("SrASR0005", "Exception Adding special rule to RuleBooks: $0", LogEventType.HTTP_REQUEST, -1, true, 0, exc.Message + ":" + type);
            }
        }

        /// <summary>
        /// Looks a URL up in one named sub-book with special=true and wildcards on, so the shared
        /// site lists are used instead of per-user caches; the userSites filter still applies. An
        /// unknown type returns null.
        /// </summary>
        public LinkRule lookUpSpecialRules(String type, String url, HashSet<int> userSites, String username, int SessionID)
        {
            try
            {
                LinkRule res = null;

                if (specialRuleBook != null)
                {
                    if (specialRuleBook.ContainsKey(type))
                    {
                        res = specialRuleBook[type].lookUp(url, userSites, username, SessionID, true, true);
                    }
                }

                return res;

            }
            catch (Exception exc_)
            {

                StoredLog.Log("SrLSR0007", "Exception looking up special rule to RuleBooks: $0", LogEventType.DATABASE_FEEDBACK, SessionID, true, 0, exc_.Message + ":" + type);
            }
            return null;

        }

        /// <summary>
        /// Collects the sites with auto rules for the URL's domain and for 'noHost', then takes
        /// each site's rule stored under LinkRule.SimpleURL(url). A stored rule is found only when
        /// its UrlPattern equals that simple form exactly. Among the matches the highest Priority
        /// wins; on equal priority the first one met in set order stays, since the test is strictly
        /// greater.
        /// </summary>
        public LinkRule lookUpAuto(String url, HashSet<int> userSites, String username, int SessionID)
        {
            int origin = 0;
            try
            {
                String domain = getDomain(url);
                HashSet<int> toTryIDs = new HashSet<int>();
                if (domainMapForAutoRules.ContainsKey(domain))
                {
                    // A copy of the domain's stored set, so adding noHost sites below leaves the
                    // stored set as it is.
                    toTryIDs = new HashSet<int>(domainMapForAutoRules[domain]);
                }
                if (domainMapForAutoRules.ContainsKey("noHost"))
                {
                    foreach (int site in domainMapForAutoRules["noHost"])
                    {
                        if (!toTryIDs.Contains(site))
                        {
                            toTryIDs.Add(site);
                        }
                    }
                }

                LinkRule res = null;
                foreach (int id in toTryIDs)
                {
                    StoredLog.Log("SrLUA0003", "looking for autoRule: $0 $1 $2", LogEventType.DATABASE_FEEDBACK, SessionID, false, origin, url, LinkRule.SimpleURL(url), id + "");
                    if (siteBasedAutoRules.ContainsKey(id) && siteBasedAutoRules[id].ContainsKey(LinkRule.SimpleURL(url)))
                    {
                        LinkRule current = siteBasedAutoRules[id][LinkRule.SimpleURL(url)];
                        if (current != null)
                        {
                            if (res == null || (current.Priority > res.Priority))
                            {
                                res = current;
                                StoredLog.Log("SrLUA0004", "Found a valid autoRule: $0", LogEventType.DATABASE_FEEDBACK, SessionID, false, origin, current.UrlPattern);
                            }
                        }

                    }
                }
                return res;
            }
            catch (Exception exc)
            {
                StoredLog.Log("SrLUA0002", "Exception Looking up Rule Auto: $0", LogEventType.DATABASE_FEEDBACK, SessionID, true, origin, exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the stored siteRuleBook object itself, or null for an unknown site.
        /// </summary>
        public siteRuleBook getSiteRuleBook(int siteID)
        {
            if (sitesRuleBook.ContainsKey(siteID))
            {
                return sitesRuleBook[siteID];
            }
            return null;
        }
        /// <summary>
        /// Replaces or adds the whole site book without touching domainMap. lookUp reaches the new
        /// book's rules only under keys where domainMap lists this site, and addToDomainMap is how
        /// those keys are added.
        /// </summary>
        public void setSiteRuleBook(int siteID, siteRuleBook srb)
        {
            if (sitesRuleBook.ContainsKey(siteID))
            {
                sitesRuleBook[siteID] = srb;
            }
            else
            {
                sitesRuleBook.Add(siteID, srb);
            }
        }

        /// <summary>
        /// Adds siteID under each given key; lookUp only builds keys in addRule's 'domain:priority'
        /// form. Timestamps move only on a real addition, which marks users' cached lists for that
        /// key as stale, and all noHost caches too when the key starts with 'noHost:'. maxPriority
        /// is not raised here, so keys above it stay out of lookUp's scan.
        /// </summary>
        public void addToDomainMap(int siteID, List<string> domains)
        {
            int origin = 0;
            try
            {
                foreach (String dom in domains)
                {
                    if (!domainMap.ContainsKey(dom))
                    {
                        domainMap.Add(dom, new domainMapItem());
                    }
                    if (!domainMap[dom].siteList.Contains(siteID))
                    {
                        domainMap[dom].siteList.Add(siteID);
                        domainMap[dom].lastUpdate = DateTime.Now;
                        if (dom.StartsWith("noHost:"))
                        {
                            lastNoHostUpdate = DateTime.Now;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                StoredLog.Log("SRADM0000", "Exception: $0", LogEventType.HTTP_REQUEST, 0, true, origin, exc.Message);
            }
        }
        /// <summary>
        /// Removes siteID from each given key and moves the same timestamps as addToDomainMap. Keys
        /// left with no sites stay in the map, and unknown keys or absent sites are skipped.
        /// </summary>
        public void removeFromDomainMap(int siteID, List<string> domains)
        {
            int origin = 0;
            try
            {
                foreach (String dom in domains)
                {
                    if (domainMap.ContainsKey(dom))
                    {
                        if (domainMap[dom].siteList.Contains(siteID))
                        {
                            domainMap[dom].siteList.Remove(siteID);
                            domainMap[dom].lastUpdate = DateTime.Now;
                            if (dom.StartsWith("noHost:"))
                            {
                                lastNoHostUpdate = DateTime.Now;
                            }
                        }


                    }
                }
            }
            catch (Exception exc)
            {
                StoredLog.Log("SRRDM0000", "Exception: $0", LogEventType.HTTP_REQUEST, 0, true, origin, exc.Message);
            }
        }



        /// <summary>
        /// True only when the site has an auto rule stored under exactly this pattern and that rule
        /// does not allow replacement, which is the case where addRuleAuto keeps the stored rule.
        /// </summary>
        public bool checkIfRuleIsNotOverridable(int SiteID, String url)
        {

            if (siteBasedAutoRules.ContainsKey(SiteID))
            {
                if (siteBasedAutoRules[SiteID].ContainsKey(url))
                {
                    if (!siteBasedAutoRules[SiteID][url].overrideWithNewScrapes)
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Reads 'C:\testUsers.csv', if it exists, as 'username,password' lines. Each line is
        /// registered through RegisterWellavioUserForWindowsUser with the 'admin' argument,
        /// followed by Module1.Sleep(10000); no rules are added. A line with fewer than two fields
        /// throws IndexOutOfRangeException, which is logged, and reading goes on with the next
        /// line.
        /// </summary>
        public static void createTestRuleBook()
        {
            if (File.Exists("C:\\testUsers.csv"))
            {
                using (System.IO.StreamReader sr = File.OpenText("C:\\testUsers.csv"))
                {
                    String rawLine = "";
                    int origin = 0;
                    while ((rawLine = sr.ReadLine()) != null)
                    {
                        try
                        {
                            String[] line = rawLine.Split(new char[] { ',' });
                            String username = line[0];
                            String password = line[1];

                            StoredLog.Log("TSCom0005", "Trying to load User: $0", LogEventType.HTTP_REQUEST, -1, false, origin, username);
                            SettingStorage.GetSettings();
                            SettingStorage.RegisterWellavioUserForWindowsUser(username, password, "admin", true);
                            User.FixWindowsUserNames();
                            StoredLog.Log("TSCom0006", "Loaded User: $0", LogEventType.HTTP_REQUEST, -1, false, origin, username);

                            Module1.Sleep(10000);
                        }
                        catch (Exception exc)
                        {
                            StoredLog.Log("TSCom0003", "Exception Test url: $0", LogEventType.HTTP_REQUEST, -1, true, origin, exc.Message);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// True only when other is strictly later than the last noHost change. For example, a cache
        /// built at 10:05 counts as current after a change at 10:00 but as stale after a change at
        /// 10:06.
        /// </summary>
        public bool checkNoHostCacheUpToDate(DateTime other)
        {
            return other.CompareTo(lastNoHostUpdate) > 0;
        }
        /// <summary>
        /// Applies the same test to one 'domain:priority' key. An unknown key returns false, so the
        /// caller rebuilds its copy.
        /// </summary>
        public bool checkDomainCacheUpToDate(String domain, DateTime other)
        {
            if (domainMap.ContainsKey(domain) && domainMap[domain] != null)
            {
                return other.CompareTo(domainMap[domain].lastUpdate) > 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored set itself, not a copy, so changes to it change domainMap. Returns
        /// null when no site has hostless rules at that priority.
        /// </summary>
        public HashSet<int> getNoHostMap(int priority)
        {

            if (domainMap.ContainsKey("noHost:" + priority))
            {
                return domainMap["noHost:" + priority].siteList;
            }

            return null;

        }

        /// <summary>
        /// Returns the user's hostless site IDs for priority p from the cache in
        /// serverUserSettings. When the user's time is not later than the top book's
        /// lastNoHostUpdate, the cache is rebuilt for every priority from maxPriority down to 1.
        /// Each rebuilt entry is that priority's 'noHost:' list filtered to the user's sites, or an
        /// empty list where the key is absent; setLastCheckedNoHostTime then records now.
        /// </summary>
        public List<int> fixAndGetUserNoHostList(String username, int p)
        {
            Exception ex = null;
            serverUserSettings settings = serverSettings.getFullUser(username);
            DateTime dt = settings.getLastSetNoHostTime();

            if (!baseRuleBook.checkNoHostCacheUpToDate(dt))
            {
                HashSet<int> list = serverSettings.getUsersList(username);
                int priority = this.getMaxPriority();
                while (priority > 0)
                {

                    List<int> toSet = new List<int>();

                    if (domainMap.ContainsKey("noHost:" + priority))
                    {
                        foreach (int site in domainMap["noHost:" + priority].siteList)
                        {
                            if (list.Contains(site))
                            {
                                toSet.Add(site);
                            }

                        }
                    }
                    // A failure for one priority is logged, including which values were null, and
                    // the loop goes on with the next priority.
                    try
                    {
                        settings.setNoHostCache(priority, toSet);
                    }
                    catch (Exception exc_)
                    {
                        ex = exc_;
                        String emsg = (ex.Message) + " " + (settings == null) + " " + (toSet == null) + " " + priority;
                        StoredLog.Log("SRRDM0003", "Error setting no host cache: $0", LogEventType.HTTP_REQUEST, 0, true, 0, emsg);
                    }
                    priority--;
                }
                DateTime now = DateTime.Now;
                settings.setLastCheckedNoHostTime(now);
            }
            return settings.getNoHostCache(p);

        }


        /// <summary>
        /// Returns the user's cached site IDs for one 'domain:priority' key. The entry is rebuilt
        /// when it is missing or its lastUpdate is not later than the top book's time for that key.
        /// The rebuild keeps only sites from the user's list, stamps the entry with now, and stores
        /// it through setPersonalDomainMapItem.
        /// </summary>
        public HashSet<int> fixAndGetUserDomainList(String username, String domain)
        {
            domainMapItem dmi = null;
            Exception ex = null;
            serverUserSettings settings = serverSettings.getFullUser(username);
            Dictionary<String, domainMapItem> dm = settings.getPersonalDomainMap();


            // dm[domain] is read only when the key exists, because || short-circuits.
            if (!dm.ContainsKey(domain) || !baseRuleBook.checkDomainCacheUpToDate(domain, dm[domain].lastUpdate))
            {
                HashSet<int> list = serverSettings.getUsersList(username);
                int priority = this.getMaxPriority();
                while (priority > 0)
                {

                    HashSet<int> toSet = new HashSet<int>();

                    if (domainMap.ContainsKey(domain))
                    {
                        foreach (int site in domainMap[domain].siteList)
                        {
                            if (list.Contains(site))
                            {
                                toSet.Add(site);
                            }

                        }
                    }
                    try
                    {
                        dmi = new domainMapItem();
                        dmi.siteList = toSet;
                        dmi.lastUpdate = DateTime.Now;
                        settings.setPersonalDomainMapItem(domain, dmi);
                    }
                    catch (Exception exc_)
                    {
                        ex = exc_;
                        String emsg = (ex.Message) + " " + (settings == null) + " ";
                        StoredLog.Log("SRRDM0005", "Error setting no host cache: $0", LogEventType.HTTP_REQUEST, 0, true, 0, emsg);
                    }
                    priority--;
                }
            }

            // dm is read again here, so a rebuilt entry is seen only if setPersonalDomainMapItem
            // stored it into the same dictionary that getPersonalDomainMap returned; otherwise an
            // empty set is returned and the case is logged.
            if (!dm.ContainsKey(domain))
            {
                StoredLog.Log("SRRDM0007", "Error why is there still no domain key here?: $0", LogEventType.HTTP_REQUEST, 0, true, 0, domain);
                return new HashSet<int>();
            }
            return dm[domain].siteList;
        }

        /// <summary>
        /// Concatenates the rule strings of every site in the user's list. A rule held by two sites
        /// appears twice, and the order follows set enumeration.
        /// </summary>
        public List<string> getCatBasedRules(string user)
        {
            HashSet<int> myIDs = serverSettings.getUsersList(user);
            List<string> res = new List<string>();

            foreach (int id in myIDs)
            {
                if (catBasedRuleMap.ContainsKey(id))
                {
                    foreach (string rule in catBasedRuleMap[id])
                    {
                        res.Add(rule);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Creates the site's set on first use; a repeated rule is ignored.
        /// </summary>
        public void addCatBasedRule(int siteID, string rule)
        {
            if (!catBasedRuleMap.ContainsKey(siteID))
            {
                catBasedRuleMap.Add(siteID, new HashSet<string>());
            }
            if (!catBasedRuleMap[siteID].Contains(rule))
            {
                catBasedRuleMap[siteID].Add(rule);
            }
        }

        /// <summary>
        /// Stores the caller's set itself, replacing any earlier set, so later changes the caller
        /// makes to that set show up here too.
        /// </summary>
        public void addCatBasedRuleHashSet(int siteID, HashSet<string> rules)
        {
            if (!catBasedRuleMap.ContainsKey(siteID))
            {
                catBasedRuleMap.Add(siteID, rules);
            }
            else
            {
                catBasedRuleMap[siteID] = rules;
            }
        }
    }
}
