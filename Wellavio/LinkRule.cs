/*
 * Holds one filtering rule: a URL pattern, a priority and a main classification, plus content
 * flags that all default to true. RuleBook stores these rules and chooses among them, and
 * ShortDescription packs one rule into a compact line for debug logs.
 */
using System;

namespace Wellavio
{
    class LinkRule : IDisposable
    {
        /// <summary>
        /// RuleBook.AddRule sets this to the list count after insertion, so numbering starts at 1;
        /// a rule that is never added keeps 0.
        /// </summary>
        public int index;
        public String UrlPattern;
        /// <summary>
        /// RuleBook.RuleForUrl only tries priorities from its MaxPriority down to 0, so a rule
        /// keeping the default of -1 can never match until a caller sets a priority.
        /// </summary>
        public int Priority;
        public UrlMainClassificationEnum UrlMainClassification;
        public bool Images;
        public bool Video;
        public bool Flash;
        public bool Text;
        public bool TrustMime;
        public bool EmbeddedPictures;
        public bool BadTextInPage;
        public bool BadTextInParagraph;


        /// <summary>
        /// Every flag starts true and the classification starts UNKNOWN; callers overwrite only the
        /// fields they need.
        /// </summary>
        public LinkRule()
        {
            this.UrlPattern = "";
            this.Priority = -1;
            this.UrlMainClassification = UrlMainClassificationEnum.UNKNOWN;
            this.Images = true;
            this.Video = true;
            this.Flash = true;
            this.Text = true;
            this.TrustMime = true;
            this.EmbeddedPictures = true;
            this.BadTextInPage = true;
            this.BadTextInParagraph = true;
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

        public String ShortDescription()
        {
            string loggingFunctionnName = "LrSHD";
            try
            {
                String s = "";
                // Index 3, priority 5, NON_OPERATIONAL, all flags true and pattern "ab" give
                // "i000003-p5-W-P1V1F1M1E1T1t1 ab". D6 pads the index to six digits, and a
                // priority of -1 prints as "-p-1".
                s += "i" + index.ToString("D6");
                s += ("-p" + Priority);
                switch (this.UrlMainClassification)
                {
                    case UrlMainClassificationEnum.UNKNOWN:
                        s += "-U-";
                        break;
                    case UrlMainClassificationEnum.NON_OPERATIONAL:
                        s += "-W-";
                        break;
                    case UrlMainClassificationEnum.BLOCK:
                        s += "-B-";
                        break;
                    case UrlMainClassificationEnum.GRANT:
                        s += "-G-";
                        break;
                    case UrlMainClassificationEnum.NOT_FROM_PUBLISHED:
                        s += "-F-";
                        break;
                    // Classifications without a letter of their own, such as ALWAYS_GRANT and
                    // TURN_OFF_RULES, show as X.
                    default:
                        s += "-X-";
                        break;
                }

                s += "P" + (this.Images ? 1 : 0);
                s += "V" + (this.Video ? 1 : 0);
                s += "F" + (this.Flash ? 1 : 0);
                s += "M" + (this.TrustMime ? 1 : 0);
                s += "E" + (this.EmbeddedPictures ? 1 : 0);
                s += "T" + (this.BadTextInPage ? 1 : 0);
                s += "t" + (this.BadTextInParagraph ? 1 : 0);

                s += (" " + this.UrlPattern);
                return s;
            }
            catch (Exception e)
            {
                Log.Entry(loggingFunctionnName + "0" + " " + e.Message);
            }

            return "";
        }
    }
}
