using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;
using System.Security.Cryptography;


namespace Wellavio {
    internal class siteRuleBook {
        // keep track of all domain names connecting to a site
        public HashSet<string> domains;
        // store last time the Rulebook was refreshed
        public DateTime lastModified;
        // this is the rulebook object for this site
        public RuleBook rb;

        public siteRuleBook() {
            // a HashSet keeps each domain once; adding a duplicate does nothing.
            domains = new HashSet<string>();
            // local time, not UTC, so a new record reads as just refreshed.
            lastModified = DateTime.Now;
            rb = new RuleBook(false, -1, "Server");
        }
    }
    // this is supposed to store domainName/siteID locally so we dont have to hit DB every time we add a page hit
    internal class domainMapItem {
        // a siteID may be in multiple domains, since domain is not primary key on Domains table.
        // so we shouldnt have a map of 1-to-1 domain-siteID
        // instead, we need a 1 to list of siteIDs for each domain

        // a list of siteIDs associated with domain.
        // In database, it's possible for a domain to match to multiple sites, but it wont happen often
        public HashSet<int> siteList;
        // store last time we checked updated in DB
        public DateTime lastUpdate;

        /// <summary>
        /// lastUpdate is not set here, so it stays DateTime.MinValue and a new item reads as never
        /// checked against the DB.
        /// </summary>
        public domainMapItem() {
            siteList = new HashSet<int>();
        }
    }
}
