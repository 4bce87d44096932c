using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Wellavio
{
    public class BlockedExpression
    {
        public int id;                                              // The id of the blocked element
        public string word;                                         // The expresion that's being blocked
        public float score;                                         // The weight of the element
        public int manipulation = 0;                                 // A flag that can be packed to do various adaptations. 
                                                                    // We're currently using this for the county code per model if any.

        public BlockedExpression(int _id, string _word, float _score, int _manipulation)
        {
            id = _id;
            word = _word;
            score = _score;
            manipulation = _manipulation;
        }

        public BlockedExpression() {}
    }

    public class ContentFilter : IDisposable
    {
        private List<BlockedExpression> blockedWords;              // List of words to filter from results
        private List<string> blockedUrls;                           // List of urls to filter from results
        private bool enableCategoryFiltering;       //Allows or Blocks the computing of categories
        private bool enableWordFiltering;           //Allows or Blocks words
        private bool enableContentFiltering;        //Allows or Blocks content filtering
        private bool enableJsonContentFiltering;    //Allows or Blocks json content filtering

        public Categorization blackCategories;      //Categories to block per consumer

        public ContentFilter()
        {
            enableCategoryFiltering = false;
            enableWordFiltering = false;
            enableContentFiltering = false;
            enableJsonContentFiltering = false;

            blackCategories = new Categorization("");

            enableContentFiltering = false;       // Default. It gets set from web config or sp.
            enableCategoryFiltering = false;    // Default. It gets set per request.
            enableWordFiltering = false;        // Default. It gets set from web config or sp.

            blackCategories = new Categorization("");

            blockedUrls = null;
            blockedWords = null;
        }

        private void releaseResources()
        {
        }

        #region Category Filtering
        /// <summary>
        /// Returns the content of blocked words
        /// </summary>
        public List<BlockedExpression> getBlockedWords()
        {
            return blockedWords;
        }

        /// <summary>
        /// Sets the set of categories that this filter will filter
        /// </summary>
        /// <param name="blackCategoriesStr">The categories to block</param>
        public void setBlackCategories(string blackCategoriesStr)
        {
            blackCategories = new Categorization(blackCategoriesStr);
        }
        #endregion

        #region Content Filtering

        
        // New shouldBlock url that checks for variations of words.
        public bool shouldBlockWord(String text, string word, string breaks)
        {
            // The word is lowercased but text is not, so the plain match only finds text that is
            // already in lower case. The URL-encoded form keeps the word's case and turns spaces
            // into "+", so "red car" also matches "red+car".
            if (text.Contains(word.ToLower()) || text.Contains(HttpUtility.UrlEncode(word)))
                return true;

            // Only phrases with an inner space get separator variants. A null or empty breaks
            // string skips them.
            if (word.Trim().Contains(" ") == true && breaks != null && breaks != "")
            {
                foreach (char cbreak in breaks)
                {
                    // The sbyte cast keeps only the low byte, so a break above 127 changes: 'é'
                    // (233) becomes -23 and comes back as char 0xFFE9.
                    string temp = replaceSpaceWithBreak(word, (sbyte)cbreak);

                    if (text.Contains(temp.ToLower()) || text.Contains(HttpUtility.UrlEncode(temp)))
                        return true;
                }
            }

            return false;
        }

        public string replaceSpaceWithBreak(string s, sbyte cbreak)
        {
            // Splitting with RemoveEmptyEntries drops leading, trailing and repeated spaces, so
            // "red  car" with '-' gives "red-car". A word made only of spaces leaves an empty
            // string, and s[0] then throws.
            s = String.Join(Char.ToString((char)cbreak), s.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));
            // Only other whitespace, such as a tab kept inside a piece, can still sit at either
            // end here, and it gets a space added outside it.
            if (Char.IsWhiteSpace(s[0]))
            {
                s = " " + s;
            }
            if (Char.IsWhiteSpace(s[s.Length - 1]))
            {
                s = s + " ";
            }

            return s;
        }

        /// <summary>
        /// Enables or disables content filtering
        /// </summary>
        public Boolean EnableContentFiltering
        {
            get { return enableContentFiltering; }
            set { enableContentFiltering = value; }
        }
        public Boolean EnableJsonContentFiltering
        {
            get { return enableJsonContentFiltering; }
            set { enableJsonContentFiltering = value; }
        }
        /// <summary>
        /// Enables or disables word filtering
        /// </summary>
        public Boolean EnableWordFiltering
        {
            set { enableWordFiltering = value; }
        }

        public Boolean EnableCategoryFiltering
        {
            set { enableCategoryFiltering = value; }
        }
        #endregion

        /// <summary>
        /// Indicates whether this object has any filters to apply..
        /// </summary>
        public Boolean EnableFilterGoogleResults
        {
            get
            {
                // Blocked URLs count with no enable flag, while categories and words each need
                // their own flag set.
                if (enableCategoryFiltering
                    && blackCategories != null
                    && blackCategories.GetCategories().Count > 0)
                    return true;

                if (blockedUrls != null && blockedUrls.Count > 0)
                    return true;

                if (enableWordFiltering
                    && blockedWords != null
                    && blockedWords.Count > 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Standard dispose pattern. releaseResources runs only on an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                releaseResources();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
