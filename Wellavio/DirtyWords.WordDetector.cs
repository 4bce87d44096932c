/*
 * Holds the data structures of a word filter that stems words and checks them against bad-word and
 * good-word lists. A character trie (stemmingTrieNode) maps a string, one character per level, to
 * a trieInfo whose state starts as illegalstem in every node. getInfo walks that trie recursively,
 * and getNext steps one character at a time for callers that scan text. wordInfo gathers one
 * scanned word's span, root and optional prefix or suffix, and expands them into the spellings to
 * look up. WordDetector keeps the lookup tables plus a static reference to itself so that its
 * static stemming helper can read instance data; DirtyWords holds static quotas, word lists and a
 * regex-building helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Security;
using System.Security.Cryptography;
using System.Management;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Timers;
 

using System.Text.RegularExpressions;
using System.Globalization; //needed for ascii folding


namespace Wellavio
{
    #region TrieBuilder

    /// <summary>
    /// Per-node payload of the trie; its state is what a lookup returns for the string that ends at
    /// that node.
    /// </summary>
    class trieInfo
    {
        public stemPreprocessStates state;
    }

    /*
     * This trie will NOT hold reversed words since I need <suffixes/preffixes> and matches to handle multiples per word
     */
    partial class stemmingTrieNode
    {
        /// <summary>
        /// Children keyed by the next character; a node with no children ends every path through
        /// it.
        /// </summary>
        Dictionary<char, stemmingTrieNode> children;
        trieInfo info;

        /// <summary>
        /// Starts with illegalstem as its own state, like the empty constructor, and then hands
        /// remainder and info to Add to insert the rest of the path.
        /// </summary>
        public stemmingTrieNode(string remainder, trieInfo info)
        {
            children = new Dictionary<char, stemmingTrieNode>();
            this.info = new trieInfo();
            this.info.state = stemPreprocessStates.illegalstem;
            Add(remainder, info);
        }

        public stemmingTrieNode()
        {
            children = new Dictionary<char, stemmingTrieNode>();
            info = new trieInfo();
            this.info.state = stemPreprocessStates.illegalstem;
        }

        public trieInfo getInfo()
        {
            return this.info;
        }

        /// <summary>
        /// Exact lookup that consumes the first character on each call and descends to that child,
        /// so "ab" goes root, then 'a', then 'b', and returns that node's info. An empty string
        /// returns this node's own info, while a null s or a missing child returns null. Callers
        /// must tell null (no such path) apart from an info whose state is illegalstem (the path
        /// exists but is not a stem).
        /// </summary>
        public trieInfo getInfo(string s)
        {
            if (s == null)
            {
                return null;
            }

            if (s == "")
            {
                return this.info;
            }

            char currentChar = s[0];
            // Substring(1) is taken only when the length is above one; a single character leaves
            // sLeft empty, which ends the recursion at the child.
            string sLeft = "";
            if (s.Length > 1)
            {
                sLeft = s.Substring(1);
            }

            if (children.ContainsKey(currentChar))
            {
                return children[currentChar].getInfo(sLeft);
            }
            return null;
        }

        /// <summary>
        /// Single-step form of getInfo for walking text one character at a time; null means the
        /// characters read so far lead nowhere in the trie.
        /// </summary>
        public stemmingTrieNode getNext(char c)
        {
            if (children.ContainsKey(c))
            {
                return (children[c]);
            }
            return null;
        }
    }

    #endregion TrieBuilder

    #region WordAccounting


    /// <summary>
    /// wordStart and wordEnd mark the word in the scanned text, and root and fullWord are
    /// StringBuilders so a scanner can append to them.
    /// </summary>
    class wordInfo
    {
        public int wordStart;
        public int wordEnd;
        public StringBuilder root;
        public StringBuilder fullWord;
        public string possiblePrefix;
        public string possibleSuffix;
        public bool safe;


        public wordInfo()
        {
            root = new StringBuilder();
            fullWord = new StringBuilder();
            // Prefix and suffix start empty rather than null, which getWordCombos relies on when
            // it calls Equals on them.
            possiblePrefix = possibleSuffix = "";
        }

        /// <summary>
        /// Always returns the full word and the root, then adds root plus suffix and prefix plus
        /// root only when those parts are set; the two affixes are never joined together. For
        /// fullWord "unhappiness", root "happy", suffix "ness" and prefix "un", the list is
        /// unhappiness, happy, happyness, unhappy. Duplicates are kept, so a word equal to its root
        /// appears twice.
        /// </summary>
        public List<String> getWordCombos()
        {
            List<String> output = new List<string>();

            output.Add(fullWord.ToString());
            output.Add(root.ToString());
            if (!possibleSuffix.Equals(""))
            {
                output.Add(root.ToString() + possibleSuffix);
            }

            if (!possiblePrefix.Equals(""))
            {
                output.Add(possiblePrefix + root.ToString());
            }

            return output;
        }
    }
    #endregion WordAccounting

    #region Word Detector

    class WordDetector
    {
        private Dictionary<string, string> stemmingExclusions;
        private Dictionary<string, string> customRootAlterations;
        private HashSet<string> dangerousPhraseIndicators;
        private HashSet<Int32> dirtyPhraseLengths;
        private Dictionary<string, List<string[]>> dangerousPhraseLists;
        private HashSet<string> safePhraseIndicators;
        private HashSet<Int32> safePhraseLengths;
        private HashSet<string> wordBreaks;
        private HashSet<string> validSecondarySuffixes;
        private HashSet<string> partialStems;
        private HashSet<string> illegalDoubles;
        private HashSet<string> illegalPreSuffixes;
        private Dictionary<string, string> alteredSuffixMapper;
        private HashSet<Int32> wordBreakLengths;
        private static Regex sMatcher = null;
        private static Regex shortSyllableMatcher = null;
        private HashSet<char> vowels;
        private Dictionary<string, Int32> suffixPossibilityMatcher;
        private Dictionary<string, List<string[]>> safePhraseLists;

        /// <summary>
        /// Repairs a root after a suffix has been cut off. A customRootAlterations entry for the
        /// root wins outright; otherwise the start of the suffix picks an ending to add back. The
        /// checks run in order Y, LE, then I, so root "fr" with suffix "IED" gives "fry", "LED"
        /// gives root plus "le", and a suffix starting with Y gives root plus "e". Matching is
        /// case-sensitive, so a lower-case suffix, like any other suffix, leaves the root
        /// unchanged.
        /// </summary>
        private static string porterStep1RootModifier(string root, string suffix, Int32 vowelCount)
        {
            if (@base.customRootAlterations.ContainsKey(root))
            {
                // `confus', meet `confuse'.
                return @base.customRootAlterations[root];
            }
            else
            {
                if (suffix.StartsWith("Y"))
                {
                    return root + "e";
                }
                else if (suffix.StartsWith("LE"))
                {
                    return root + "le";
                }
                else if (suffix.StartsWith("I"))
                {
                    // `fr', [fry];
                    return root + "y";
                }
            }
            return root;
        }

        /// <summary>
        /// Must be assigned before porterStep1RootModifier runs, since that method reads
        /// customRootAlterations through it.
        /// </summary>
        static WordDetector @base = null; //so we can access from static function above, much easier than copying parameters into a StemmingParameters object and then giving it as parameter

        /// <summary>
        /// Shared root of the stemming trie; it is static, so one trie serves every detector.
        /// </summary>
        static stemmingTrieNode stemmingRoot = null;

    }

    #endregion Word Detector

    /*************************                                   Bad and Good words                         *************************/
    partial class DirtyWords
    {
        public static Boolean Tracing = false;

        public static int HtmlPageRejectQuota = 10; //reject a page if it has this many dirty words

        public static int HtmlPictureRemoveQuota = 4; //remove a picture if it has this much porny text nearby

        /// <summary>
        /// Each word list is kept as a plain copy and a URL-encoded copy, and all four start null.
        /// </summary>
        private static string[] badWordsListUTF16 = null;
        private static string[] badWordsListUTF16UrlEncoded = null;

        private static string[] goodWordsListUTF16 = null;
        private static string[] goodWordsListUTF16UrlEncoded = null;

        #region Misc Input Utilities

        /// <summary>
        /// Convenience overload that runs TextFilter with a second argument of 0.
        /// </summary>
        public static TextFilterResult TextFilter(string origHtml)
        {
            return TextFilter(origHtml, 0);
        }

        #endregion Misc Input Utilities

        #region HighBuildNewProfile

        private static int lastStringDumpFilename = 0;


        /// <summary>
        /// Starts false; records whether the word dictionaries have been loaded.
        /// </summary>
        private static bool loadedDictionaries = false;


        private static int UserName = 0;
        private static Dictionary<string, string> ServerInformation = null;

        #endregion //HighBuildNewProfile

        private static void CheckUserIdentity()
        {
        }
        


        #region Thrie
        /// <summary>
        /// Builds a regex pattern that places the fixed character class before, between and after
        /// every character of orig, so "ab" becomes class, a, class, b, class. An empty orig yields
        /// the class alone. Characters of orig are not escaped, so any regex metacharacters in it
        /// keep their meaning in the pattern.
        /// </summary>
        private static string Hide(string orig)
        {
            int wdx = 0;
            string result = "[lלl]";
            while (wdx < orig.Length)
            {
                result = result + orig[wdx] + "[lלl]";
                wdx++;
            }
            return result;
        }
        #endregion Trie
    }
}
