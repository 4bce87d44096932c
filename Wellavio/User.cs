/*
 * Represents a user with credentials and a RuleBook, plus static slots for the current user and
 * for one prepared in the background. Each pseudo-user factory builds a book with an empty-pattern
 * default rule at priority 0 and the fixed ISP rules; the factories differ only in the default
 * classification and the failure reason. N3SetUser switches CurrentUser to the restarting pseudo
 * user and stores a new user in N3OfflineUserInPreperation. OnSave renders a user as a tag line
 * that carries an MD5 hash of the password.
 */
using System;
using System.Security.Cryptography;

namespace Wellavio
{
    class User : IDisposable
    {
        public String UserName;
        public int UserID;
        public String Password;
        /// <summary>
        /// This is -1 until some caller assigns a real ID, and OnSave writes it as it stands.
        /// </summary>
        public int WellavioUserID;
        public String ReasonForFailedLogin;
        public RuleBook mRules;

        #region static user
        public static User CurrentUser;
        public static User N3OfflineUserInPreperation;
        #endregion

        public User(String userName, String password)
        {
            string loggingFunctionnName = "UsUSR";
            int loggingID = 0;

            try
            {
                this.UserName = userName;
                this.WellavioUserID = -1;
                this.Password = password;
                // Every user starts with an empty RuleBook whose MaxPriority is -1, so RuleForUrl
                // returns a BLOCK rule until rules are added.
                this.mRules = new RuleBook();

                Log.DebugEntry(loggingFunctionnName + loggingID + " " + "Welcome " + userName);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }
        }

        public static User PseudoUserNoLogin()
        {
            string loggingFunctionnName = "UsPNU";
            int loggingID = 0;

            try
            {
                User newUser = new User("Pseudo User while no login", "");
                // The empty pattern matches any URL, so at priority 0 this rule is the last resort
                // below the ISP rules at 5 to 7. Without a login, every URL it catches is classed
                // TURN_OFF_RULES.
                LinkRule defaultRule = new LinkRule();
                defaultRule.UrlPattern = "";
                defaultRule.UrlMainClassification = UrlMainClassificationEnum.TURN_OFF_RULES;
                defaultRule.Priority = 0;
                newUser.mRules.AddRule(defaultRule);
                newUser.mRules.AddISPMessagesRules();
                newUser.ReasonForFailedLogin = "";

                return (newUser);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            // Null is returned only after a logged failure.
            return (null);
        }

        public static User PseudoUserForRestarting()
        {
            string loggingFunctionnName = "UsPRS";
            int loggingID = 0;

            try
            {
                User newUser = new User("Pseudo User for Restarting", "");
                LinkRule defaultRule = new LinkRule();
                defaultRule.UrlPattern = "";
                // This has the same layout as PseudoUserNoLogin, but URLs no other rule matches
                // are classed NOT_FROM_PUBLISHED.
                defaultRule.UrlMainClassification = UrlMainClassificationEnum.NOT_FROM_PUBLISHED;
                defaultRule.Priority = 0;
                newUser.mRules.AddRule(defaultRule);
                newUser.mRules.AddISPMessagesRules();
                newUser.ReasonForFailedLogin = "";

                return (newUser);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            return (null);
        }

        public static User PseudoUserAfterFailedLogin(String reasonForFailure)
        {
            string loggingFunctionnName = "UsPAF";
            int loggingID = 0;

            try
            {
                User newUser = new User("Pseudo User after failure", "");
                LinkRule defaultRule = new LinkRule();
                defaultRule.UrlPattern = "";
                defaultRule.UrlMainClassification = UrlMainClassificationEnum.NOT_FROM_PUBLISHED;
                defaultRule.Priority = 0;
                newUser.mRules.AddRule(defaultRule);
                newUser.mRules.AddISPMessagesRules();
                // The reason is stored so it can be read later from the returned user.
                newUser.ReasonForFailedLogin = reasonForFailure;

                return (newUser);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            return (null);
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

        public void SaveRules()
        {
        }

        public void LoadRules()
        {
        }

        public static void N3SetUser(String username, String password)
        {
            User newUser = null;
            string loggingFunctionnName = "UsN3S";
            int loggingID = 0;

            try
            {
                // CurrentUser switches to the restarting pseudo user at once. The new user waits
                // in N3OfflineUserInPreperation with an empty rule book.
                User.CurrentUser = User.PseudoUserForRestarting();
                newUser = new User("N3 Wellavio User", username);
                // These two assignments replace the name and password passed to the constructor,
                // so they alone decide the stored credentials.
                newUser.UserName = username;
                newUser.Password = password;
                User.N3OfflineUserInPreperation = newUser;
                Log.DebugEntry(loggingFunctionnName + loggingID + " " + "Prepared N3 Background User list for User ID: " + username);
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }
        }

        public String OnSave()
        {
            String loggingFunctionnName = "UsSAV";
            int loggingID = 0;

            try
            {
                // A user named ab with ID -1 gives "<CurrentUser> Name=ab Password=<32 hex digits>
                // UserID=-1 </CurrentUser>". A null password makes the hash throw, so an empty
                // string is returned instead.
                return ("<CurrentUser>" + " " +
                           "Name=" + this.UserName + " " +
                           "Password=" + HideAndSeek.GetMd5Hash(MD5.Create(), this.Password) + " " +
                           "UserID=" + this.WellavioUserID + " " +
                           "</CurrentUser>"
                    );
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + loggingID + " " + e.Message);
            }

            return ("");
        }

        
    }
}
