/*
 * Declares the data contracts for filtered sites, word lists, update notices, domain and DNS maps,
 * telemetry event selections, a sync request and response, and stored login details. Most of these
 * types are plain field bags. The nullable members of FilterSite and the null defaults of the sync
 * messages let a sender leave a setting or list out, and a receiver then sees null instead of a
 * default. WellavioUserStorage is the only type with behaviour, a copy method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Wellavio
    {
        /// <summary>
        /// Flags are nullable and default to null, so an unset option can be told apart from false;
        /// strings default to empty and Sublinks to an empty list.
        /// </summary>
        [DataContract]
        public class FilterSite : UnitedSiteRule
        {
            [DataMember]
            public string URL;
            [DataMember]
            public string Protocol;
            [DataMember]
            public Int32 SiteID;
            [DataMember]
            public string ContentFilteringLevel;
            [DataMember]
            public Boolean? ImageFiltering;
            [DataMember]
            public Boolean? CateroryFiltering;
            [DataMember]
            public Boolean? AllowVideo;
            [DataMember]
            public Boolean? AllowFlash;
            [DataMember]
            public Boolean? SearchImages;
            [DataMember]
            public Int32? PriorityFiltering;
            [DataMember]
            public Boolean? UrlFiltering;
            [DataMember]
            public Int32? Allowed;
            [DataMember]
            public List<FilterSublink> Sublinks;


            /// <summary>
            /// DataContractSerializer does not run constructors when it deserializes, so these
            /// defaults apply only to objects created in code.
            /// </summary>
            public FilterSite()
            {
                URL = "";
                Protocol = "";
                SiteID = 0;
                ContentFilteringLevel = "";
                ImageFiltering = null;
                CateroryFiltering = null;
                AllowVideo = null;
                AllowFlash = null;
                SearchImages = null;
                PriorityFiltering = null;
                UrlFiltering = null;
                Allowed = null;
                Sublinks = new List<FilterSublink>();
            }
        }

        /// <summary>
        /// The constructor leaves all three lists null, so a receiver must check each one before
        /// use.
        /// </summary>
        [DataContract]
        internal class FilterDirtyWordsResponse
        {
            [DataMember]
            public List<String> BadWords;
            [DataMember]
            public List<String> GoodWords;
            [DataMember]
            public List<String> Deleted;

            public FilterDirtyWordsResponse()
                : base()
            {
            }
        }

        /// <summary>
        /// Defaults to update level 0 and empty strings for the version, image and link.
        /// </summary>
        [DataContract]
        internal class FilterAutoUpdateResponse
        {
            [DataMember]
            public Int32 UpdateLevel;
            [DataMember]
            public string TargetWellavioVersion;
            [DataMember]
            public string UpdateImage;
            [DataMember]
            public string UpdateLink;

            public FilterAutoUpdateResponse()
            {
                UpdateLevel = 0;
                TargetWellavioVersion = "";
                UpdateImage = "";
                UpdateLink = "";
            }
        }

        [DataContract]
        internal class MinisiteDomainsClass
        {
            [DataMember]
            public List<String> Domains;

            public MinisiteDomainsClass()
            {
            }
        }

        [DataContract]
        internal class ReliableDNSClass
        {
            /// <summary>
            /// Maps each key to a list of strings; the constructor leaves the map null.
            /// </summary>
            [DataMember]
            public Dictionary<string, List<string>> Map;

            public ReliableDNSClass()
            {
            }
        }

        /// <summary>
        /// The constructor leaves both lists null; TelemetricsSelectionClass holds one such pair
        /// for each of its four event groups.
        /// </summary>
        [DataContract]
        internal class TelemetricsSelectionBranchClass
        {
            [DataMember]
            public List<string> EventsCaptured;
            [DataMember]
            public List<string> EventsExcluded;

            public TelemetricsSelectionBranchClass()
            {
            }
        }

        [DataContract]
        internal class TelemetricsSelectionClass
        {
            [DataMember]
            public TelemetricsSelectionBranchClass WellavioUserEvents;
            [DataMember]
            public TelemetricsSelectionBranchClass WindowsWellavioEvents;
            [DataMember]
            public TelemetricsSelectionBranchClass SessionEvents;
            [DataMember]
            public TelemetricsSelectionBranchClass GeneralEvents;

            public TelemetricsSelectionClass()
            {
            }
        }

        /// <summary>
        /// FilterId defaults to -1 and every list to null, so a caller fills only the lists it
        /// needs and a receiver must treat null as absent. Users to start tracking can be given by
        /// name or by id, in two separate lists.
        /// </summary>
        [DataContract]
        internal class CloudUpdateRequest
        {
            [DataMember]
            public Int32 FilterId;

            //notifications
            [DataMember]
            public List<string> UsersToStartTrackingByName;
            [DataMember]
            public List<Int32> UsersToStartTracking;
            [DataMember]
            public List<Int32> UsersToStopTracking;
            [DataMember]
            public List<Int32> SitesIHaveNowForDebugCrossCheck;
            [DataMember]
            public List<Int32> UsersIHaveNowForDebugCrossCheck;

            public CloudUpdateRequest()
            {
                FilterId = -1;
                UsersToStartTrackingByName = null;
                UsersToStartTracking = null;
                UsersToStopTracking = null;
                SitesIHaveNowForDebugCrossCheck = null;
                UsersIHaveNowForDebugCrossCheck = null;
            }
        }

        /// <summary>
        /// UserActuallyExists defaults to true, so a sender must set it to false explicitly;
        /// UserInfo and SiteNumbers start null.
        /// </summary>
        [DataContract]
        internal class FilterUser
        {
            //notifications
            [DataMember]
            public Boolean UserActuallyExists;
            [DataMember]
            public FilterUserInfoResponse UserInfo;
            [DataMember]
            public List<Int32> SiteNumbers;

            public FilterUser()
            {
                UserActuallyExists = true;
                UserInfo = null;
                SiteNumbers = null;
            }
        }

        /// <summary>
        /// Success defaults to true with a null ErrorDescription, and FilterId is -1 with every
        /// list null as in the request. An untouched instance therefore reports success with
        /// nothing to apply.
        /// </summary>
        [DataContract]
        internal class CloudUpdateResponse
        {
            [DataMember]
            public Boolean Success;
            [DataMember]
            public string ErrorDescription;
            [DataMember]
            public Int32 FilterId;

            //notifications
            [DataMember]
            public List<FilterUser> UsersToUpdate;
            [DataMember]
            public List<Int32> UsersToForget;
            [DataMember]
            public List<Int32> UsersIThinkYouAreTrackingCrossCheck;

            //updates
            [DataMember]
            public List<FilterSite> UpdatedSites;

            [DataMember]
            public List<Int32> SitesToForget;

            [DataMember]
            public List<Int32> SitesYouShouldHaveNowDebugCrossCheck;
            [DataMember]
            public List<Int32> UsersYouShouldHaveNowDebugCrossCheck;

            public CloudUpdateResponse()
            {
                Success = true;
                ErrorDescription = null;
                FilterId = -1;

                UsersToUpdate = null;
                UsersToForget = null;
                UsersIThinkYouAreTrackingCrossCheck = null;

                UpdatedSites = null;

                SitesToForget = null;


                SitesYouShouldHaveNowDebugCrossCheck = null;
                UsersYouShouldHaveNowDebugCrossCheck = null;
            }
        }

        /// <summary>
        /// Keeps a user's name, password and id together with when they were saved and how often
        /// they have been used offline.
        /// </summary>
        [DataContract]
        internal class WellavioUserStorage
        {
            [DataMember]
            public string UserName;

            [DataMember]
            public string Password;

            [DataMember]
            public Int32 UserID;

            [DataMember]
            public DateTime SaveTime;

            [DataMember]
            public DateTime FirstOfflineUseOfUserStore;

            [DataMember]
            public Int32 NumberOfOfflineUsesOfUserStore;

            public WellavioUserStorage()
            {
                UserName = "";
                Password = "";
                UserID = 0;

                // Stamped with the local time at construction.
                SaveTime = DateTime.Now;
                FirstOfflineUseOfUserStore = DateTime.MinValue.AddDays(1.0);
                NumberOfOfflineUsesOfUserStore = 0;
            }

            /// <summary>
            /// Copies every field except SaveTime. The new instance's constructor sets that field
            /// to the current local time, so the copy reads as saved now.
            /// </summary>
            public WellavioUserStorage CopyMe()
            {
                WellavioUserStorage other = new WellavioUserStorage();

                other.UserName = UserName;
                other.Password = Password;
                other.UserID = UserID;
                other.FirstOfflineUseOfUserStore = FirstOfflineUseOfUserStore;
                other.NumberOfOfflineUsesOfUserStore = NumberOfOfflineUsesOfUserStore;

                return other;
            }
        }


    }
