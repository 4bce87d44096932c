/*
 * Filters text, HTML and URLs against two word lists, a bad list and a good list, that are
 * downloaded once per user, decrypted and cached in static fields guarded by a mutex.
 * BadWordsUTF16 and GoodWordsUTF16 first check the current user, dropping every cache and
 * restoring default quotas when the user ID changes, then download lazily; the UrlEncoded
 * accessors derive URL-encoded regex fragments from those lists and cache them as well. CleanUrl
 * and TextFilter first mask good-word occurrences with Hide so the bad-word pass cannot match
 * inside them, then replace and record bad words, and finally strip the masks. Init should run
 * first so downloads and invalidation are serialised; without it they run unguarded. A small
 * TraceListener at the end appends each write straight to a file.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Wellavio
{
    partial class DirtyWords
    {
        #region Constructor

        /// <summary>
        /// Does nothing; every member the class uses is static.
        /// </summary>
        public DirtyWords()
        {
        }
        /// <summary>
        /// Creates the mutex that serialises dictionary downloads and invalidation; until this
        /// runs, permissionToGetDictionary stays null and both GetInfoFromServer and
        /// InvalidateUserInformation skip locking. A second call replaces the mutex with a new one.
        /// </summary>
        public static void Init()
        { string s = "DirtyWords::Init ";
            try
            { permissionToGetDictionary = new Mutex();
            }

            catch (Exception e)
            { int debStage = 000; Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
            }
        }
        #endregion

        #region Data

        /// <summary>
        /// Gates DumpStringToFile; while false no dump files are written.
        /// </summary>
        public static bool Tracing = false;
        /// <summary>
        /// Default 10, overwritten by GetInfoFromServer from BaseThresholdRejectPage when that
        /// value is all digits, and put back to 10 by InvalidateUserInformation.
        /// </summary>
        public static int HtmlPageRejectQuota = 10;
        /// <summary>
        /// The leading zero is plain decimal 4, since C# has no octal literals; set from
        /// BaseThresholdNoPictures and reset like the page quota.
        /// </summary>
        public static int HtmlPictureRemoveQuota = 04;
        /// <summary>
        /// Plain lists are filled only by GetInfoFromServer; the UrlEncoded lists are derived from
        /// them on first request and set back to null whenever the plain lists are reloaded or
        /// invalidated, so they get rebuilt.
        /// </summary>
        static private string[] badWordsListUTF16 = null;
        static private string[] badWordsListUTF16UrlEncoded = null;
        static private string[] goodWordsListUTF16 = null;
        static private string[] goodWordsListUTF16UrlEncoded = null;
        /// <summary>
        /// Held while downloading or clearing the lists, so a reader never sees a half-replaced
        /// set.
        /// </summary>
        static private Mutex permissionToGetDictionary = null;
        /// <summary>
        /// Incremented before each dump, so the first file is Dump1.txt, the next Dump2.txt.
        /// </summary>
        static private int lastStringDumpFilename = 0;

        #endregion

        #region Utility functions

        /// <summary>
        /// On a change of user ID it clears every cache, so the next accessor downloads lists for
        /// the new ID. Only the plain accessors call this; an UrlEncoded accessor returning its
        /// cache does not re-check the user.
        /// </summary>
        static private void CheckUserIdentity()
        {
            int newUserID = User.CurrentUser.WellavioUserID;
            if (newUserID != UserID)
            {
                UserID = newUserID;
                InvalidateUserInformation();
                Log.Entry("User is now " + UserID);
            }
        }


        /// <summary>
        /// Set true only after a complete, validated download; checked under the mutex so callers
        /// that were waiting return without sending a second request.
        /// </summary>
        static private bool loadedDictionaries = false;
        /// <summary>
        /// Starts at 0 and is sent as IArg2 in the request query.
        /// </summary>
        static private int UserID = 0;
        
        /// <summary>
        /// Returns true only when this call downloaded and installed the lists; false when they
        /// were already loaded or any step failed. Steps run in order: lock, HTTP GET, base64
        /// decode, AES decrypt, UTF-16 decode, split into key/value pairs, check required keys,
        /// then parse the lists and thresholds.
        /// </summary>
        static public bool GetInfoFromServer()
        { string s = "DirtyWords::GetInfoFromServer ";
            Exception exMemberFunction = null;
            WebRequest infoRequest = null;
            WebResponse infoResponse = null;
            StreamReader theFile = null;
            string webText = null;
            byte[] encryptedword16 = null;
            Rijndael aes = null;
            byte[] key16 = null;
            MD5CryptoServiceProvider md5 = null;
            byte[] unhashed16 = null;
            MemoryStream plaintextStream = null;
            CryptoStream psDecryptStream = null;
            String plaintext = null;
            String[] sa = null;
            String[] requiredKeys;
            String words;
            String goodwords;
            int debStage = 000;
            int i;
            bool releaseMutex = false;
            try
            {
                if (permissionToGetDictionary != null)
                {
                    // WaitOne returns true once the mutex is held; releaseMutex records ownership
                    // so each exit path releases it exactly once.
                    releaseMutex = permissionToGetDictionary.WaitOne();
                    // Another thread may have finished the download while this one waited.
                    if (loadedDictionaries)
                    { if (releaseMutex) { permissionToGetDictionary.ReleaseMutex(); } return false;
                    }
                }
                // The query carries the current UserID, so each user gets their own lists.
                infoRequest = WebRequest.Create("http://www.filterservice.example/GetInfo.aspx?InfoType=3&IArg1=4&IArg2=" + UserID);
                infoResponse = infoRequest.GetResponse();

                theFile = new StreamReader(infoResponse.GetResponseStream());
                webText = theFile.ReadToEnd();
                theFile.Close();
                infoResponse.Close();
                // The response body must be base64 text; anything else throws a FormatException
                // into the catch.
                encryptedword16 = Convert.FromBase64String(webText);

                aes = Rijndael.Create();
                // The key is the MD5 hash of a fixed passphrase's UTF-16 bytes; MD5 already yields
                // 16 bytes, so the resize leaves it unchanged, and the same 16 bytes serve as both
                // the 128-bit key and the IV.
                unhashed16 = System.Text.Encoding.Unicode.GetBytes("<decryption-passphrase>");
                md5 = new MD5CryptoServiceProvider();
                key16 = md5.ComputeHash(unhashed16);
                Array.Resize<Byte>(ref key16, 16);
                aes.Key = key16;
                aes.IV = key16;

                plaintextStream = new MemoryStream();
                // Decryption runs by writing the ciphertext through a CryptoStream into a
                // MemoryStream that collects the plaintext, using the algorithm's default mode and
                // padding.
                psDecryptStream = new CryptoStream(plaintextStream, aes.CreateDecryptor(), CryptoStreamMode.Write);
                psDecryptStream.Write(encryptedword16, 0, encryptedword16.Length);
                // Processes the final block and removes its padding; without it the last block
                // would never reach plaintextStream. Wrong key or damaged data surfaces here as a
                // CryptographicException.
                psDecryptStream.FlushFinalBlock();

                plaintext = Encoding.Unicode.GetString(plaintextStream.ToArray());
                // The plaintext alternates keys and values separated by '#', e.g.
                // "User#5#Bad#(a|b)" gives User→5 and Bad→(a|b). An odd number of parts makes sa[i
                // + 1] go out of range and throw, and a repeated key keeps its last value.
                sa = plaintext.Split('#');

                ServerInformation = new Dictionary<string, string>();
                for (i = 0; i < sa.Length; i += 2)
                { ServerInformation[sa[i]] = sa[i + 1];
                }

                // A missing key throws into the catch before any list is changed, and
                // loadedDictionaries stays false, so the next accessor call tries again.
                requiredKeys = new string[] { "User", "Bad", "Good", "BaseThresholdRejectPage", "BaseThresholdNoPictures" };
                foreach (string rk in requiredKeys)
                { if (!ServerInformation.ContainsKey(rk))
                    { throw new Exception("Received incompatible information from server: "+rk);
                    }
                }

                words = ServerInformation["Bad"];
                // The Bad value is a parenthesised alternation such as "(foo|bar baz)\n"; the two
                // replaces drop the leading "(" and the trailing ")" with any whitespace, and the
                // split gives ["foo", "bar baz"]. Entries with spaces are kept whole and later
                // turned into separator patterns.
                words = Regex.Replace(words, @"^\(", "");
                words = Regex.Replace(words, @"\)[\s\n]*$", "");
                badWordsListUTF16 = words.Split('|');
                // Cleared so the encoded list is rebuilt from the new words.
                badWordsListUTF16UrlEncoded = null;

                goodwords = ServerInformation["Good"];
                goodwords = Regex.Replace(goodwords, @"^\(", "");
                goodwords = Regex.Replace(goodwords, @"\)[\s\n]*$", "");
                goodWordsListUTF16 = goodwords.Split('|');
                goodWordsListUTF16UrlEncoded = null;

                // Only all-digit values replace the quota; anything else keeps the current value.
                // A digit string too large for Int32 makes Convert.ToInt32 throw into the catch.
                if (Regex.Match(ServerInformation["BaseThresholdRejectPage"], @"^\d+$").Success)
                { HtmlPageRejectQuota = Convert.ToInt32(ServerInformation["BaseThresholdRejectPage"]);
                }
                if (Regex.Match(ServerInformation["BaseThresholdNoPictures"], @"^\d+$").Success)
                { HtmlPictureRemoveQuota = Convert.ToInt32(ServerInformation["BaseThresholdNoPictures"]);
                }

                Log.DebugEntry("Page Quota: " + HtmlPageRejectQuota + " Pictures Quota: " + HtmlPictureRemoveQuota);

                // Set before the mutex is released, so waiting threads see it and skip their own
                // download.
                loadedDictionaries = true;

            #region Log bad words
                if (releaseMutex) { permissionToGetDictionary.ReleaseMutex(); }
                Log.DebugEntry("Downloaded a new dictionary of bad words.");
            #endregion Log bad words

                return true;
            }
            catch (Exception e)
            { exMemberFunction = e;
                // debStage is never advanced here, so failures always log stage 0; the message
                // says which step failed.
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                // Closes the response when the failure came after GetResponse.
                if (infoResponse != null) { infoResponse.Close(); }
                if (releaseMutex) { permissionToGetDictionary.ReleaseMutex(); }
                return false;
            } // end try
        }
        /// <summary>
        /// Returns the cached list, or triggers a download and returns whatever the field holds
        /// afterwards. That is null when the download failed, and a caller that loops over it then
        /// throws inside its own try.
        /// </summary>
        static public string[] BadWordsUTF16()
        { string s = "DirtyWords::BadWordsUTF16 ";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            {
                CheckUserIdentity();
                if (badWordsListUTF16 != null)
                { return badWordsListUTF16;
                }
                else
                { GetInfoFromServer(); return badWordsListUTF16;
                }
            }

            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                return null;
            } // end try
        }
        /// <summary>
        /// Turns each bad word into a URL-encoded regex fragment for CleanUrl. UrlEncode turns
        /// spaces into '+', which CleanUrl later expands into a separator pattern; upper-casing
        /// makes the hex match the letter codes written below.
        /// </summary>
        static public string[] BadWordsListUTF16UrlEncoded()
        { string s = "DirtyWords::BadWordsListUTF16UrlEncoded ";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            {
                if (badWordsListUTF16UrlEncoded != null)
                { return badWordsListUTF16UrlEncoded;
                }
                List<string> newWordList = new List<string>();
                string[] badWords = BadWordsUTF16();
                foreach (string badword in badWords)
                {
                    string s1;
                    s1 = HttpUtility.UrlEncode(badword).ToUpper(); // upper-case hex, as the Hebrew letters below are written
                    // Each of the five letter pairs is swapped for an alternation matching either
                    // form, e.g. "%D7%9E" becomes "%D7(%9E|%9D)". In the result the "%9D" follows
                    // '|' rather than "%D7", so the partner replace on the next line does not
                    // expand it a second time; the same holds for every pair.
                    s1 = s1.Replace("%D7%9E", @"%D7(%9E|%9D)"); // Hebrew m, v(707)
                    s1 = s1.Replace("%D7%9D", @"%D7(%9E|%9D)"); // Hebrew m, f(3DD)
                    s1 = s1.Replace("%D7%A0", @"%D7(%A0|%9F)"); // Hebrew n, v
                    s1 = s1.Replace("%D7%9F", @"%D7(%A0|%9F)"); // Hebrew n, f
                    s1 = s1.Replace("%D7%A6", @"%D7(%A6|%A5)");  // Hebrew tz, v
                    s1 = s1.Replace("%D7%A5", @"%D7(%A6|%A5)");  // Hebrew tz, f
                    s1 = s1.Replace("%D7%A4", @"%D7(%A4|%A3)");  // Hebrew p, v
                    s1 = s1.Replace("%D7%A3", @"%D7(%A4|%A3)");  // Hebrew p, f
                    s1 = s1.Replace("%D7%9B", @"%D7(%9B|%9A)");  // Hebrew k, v
                    s1 = s1.Replace("%D7%9A", @"%D7(%9B|%9A)");  // Hebrew k, f
                    newWordList.Add(s1);
                }
                // Cached until InvalidateUserInformation or a fresh download clears it.
                badWordsListUTF16UrlEncoded = newWordList.ToArray();
                Log.DebugEntry("Made a new dictionary of encoded bad words.");
                return badWordsListUTF16UrlEncoded;
            }
            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                return null;
            } // end try
        }
        /// <summary>
        /// Same lazy pattern as BadWordsUTF16, for the good list filled by the same download.
        /// </summary>
        static public string[] GoodWordsUTF16()
        { string s = "DirtyWords::GoodWordsUTF16 ";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            {
                CheckUserIdentity();
                if (goodWordsListUTF16 != null)
                { return goodWordsListUTF16;
                }
                else
                { GetInfoFromServer(); return goodWordsListUTF16;
                }
            }

            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                return null;
            } // end try
        }
        /// <summary>
        /// Mirrors BadWordsListUTF16UrlEncoded for the good list; CleanUrl uses these fragments to
        /// mask good words before the bad-word pass.
        /// </summary>
        static public string[] GoodWordsListUTF16UrlEncoded()
        { string s = "DirtyWords::GoodWordsListUTF16UrlEncoded ";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            {
                if (goodWordsListUTF16UrlEncoded != null)
                { return goodWordsListUTF16UrlEncoded;
                }
                List<string> newWordList = new List<string>();
                string[] goodWords = GoodWordsUTF16();
                foreach (string goodword in goodWords)
                {
                    string s1;
                    s1 = HttpUtility.UrlEncode(goodword).ToUpper(); // upper-case hex, as the Hebrew letters below are written
                    s1 = s1.Replace("%D7%9E", @"%D7(%9E|%9D)"); // Hebrew m, v(707)
                    s1 = s1.Replace("%D7%9D", @"%D7(%9E|%9D)"); // Hebrew m, f(3DD)
                    s1 = s1.Replace("%D7%A0", @"%D7(%A0|%9F)"); // Hebrew n, v
                    s1 = s1.Replace("%D7%9F", @"%D7(%A0|%9F)"); // Hebrew n, f
                    s1 = s1.Replace("%D7%A6", @"%D7(%A6|%A5)");  // Hebrew tz, v
                    s1 = s1.Replace("%D7%A5", @"%D7(%A6|%A5)");  // Hebrew tz, f
                    s1 = s1.Replace("%D7%A4", @"%D7(%A4|%A3)");  // Hebrew p, v
                    s1 = s1.Replace("%D7%A3", @"%D7(%A4|%A3)");  // Hebrew p, f
                    s1 = s1.Replace("%D7%9B", @"%D7(%9B|%9A)");  // Hebrew k, v
                    s1 = s1.Replace("%D7%9A", @"%D7(%9B|%9A)");  // Hebrew k, f
                    newWordList.Add(s1);
                }
                goodWordsListUTF16UrlEncoded = newWordList.ToArray();
                Log.DebugEntry("Made a new dictionary of encoded bad2 words.");
                return goodWordsListUTF16UrlEncoded;
            }
            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                return null;
            } // end try
        }
        #endregion Utility functions

        #region Member functions

        /// <summary>
        /// Works on the URL-encoded form. Returns the rewritten URL when any bad word matched, ""
        /// when none did, and null on an exception.
        /// </summary>
        static public string CleanUrl(string origUrl)
        { string s = "DirtyWords::CleanUrl ";
            Exception exMemberFunction = null;
            int debStage = 000;

            try
            {
                // The optional prefix and suffix alternations are URL-encoded so their letters
                // match encoded URL text; UrlEncode writes '|' and '?' as lowercase %7c and %3f,
                // which are turned back so the fragments keep their regex meaning.
                string addlPrefix = HttpUtility.UrlEncode(@"(מ|ש|ה|ו|כ|ל|ב|שה|מה|וה|ול)?").Replace("%7c", "|").Replace("%3f", "?");
                string addlSufix = HttpUtility.UrlEncode(@"(s|es|y|ual|iest|ing|יות|י|יים|ית|ים|ות)?").Replace("%7c", "|").Replace("%3f", "?");
                // A fixed sentinel is appended so a word at the very end of the URL is still
                // followed by a character; it is removed again before returning.
                string newHtml = origUrl + "&fiףnוaסl";
                bool rejectUrl = false;

                #region Look for net or -net
                string[] netWords = GoodWordsListUTF16UrlEncoded();

                foreach (string netWord in netWords)
                { string extNetWord = netWord.Replace("+", addlSufix + @"(\+|_|%20)" + @"(%d7%94)?");
                    string bigNetMatch = addlPrefix + extNetWord + addlSufix;
                    String netPattern = "(?<net>"+bigNetMatch+")";
                    // A match must sit between the string's start or end, a character that is
                    // neither a word character nor '%', or an encoded byte %00–%8F. Lead bytes
                    // such as %D7 fall outside that range, so a match starting in the middle of a
                    // multi-byte letter is not accepted.
                    netPattern = @"(^|[^\w%]|%[0-8][0-9a-f])"+netPattern+@"([^\w%]|%[0-8][0-9a-f]|$)";
                    MatchCollection netMatches = new Regex(netPattern, RegexOptions.IgnoreCase).Matches(newHtml);
                    string workHtml = newHtml;
                    // The boundary characters are part of m.Value, so only the net group inside it
                    // is hidden; Replace then rewrites every copy of that exact text in workHtml,
                    // not only this match.
                    foreach (Match m in netMatches)
                    {
                        string old = m.Value;
                        string net = m.Groups["net"].Value; // group name net for net or -net
                        string cleaned = old.Replace(net, Hide(net));
                        workHtml = workHtml.Replace(old, cleaned);
                    }
                    if (newHtml != workHtml)
                    {
                        newHtml = workHtml;
                    }
                }
                #endregion

                #region Look for bad words
                List<string> foundWords = new List<string>();
                string[] badWords = BadWordsListUTF16UrlEncoded();
                foreach (string badword in badWords)
                {
                    // Built the same way as the good-word pattern, but run against the URL in
                    // which good words are already masked, so the markers stop bad words from
                    // matching inside them.
                    string extBadWord = badword.Replace("+", addlSufix + @"(\+|_|%20)" + @"(%d7%94)?");
                    string bigMatch = addlPrefix + extBadWord + addlSufix;
                    String badPattern = "(?<net>"+bigMatch+")";
                    badPattern = @"(^|[^\w%]|%[0-8][0-9a-f])"+badPattern+@"([^\w%]|%[0-8][0-9a-f]|$)";
                    MatchCollection badMatches = new Regex(badPattern, RegexOptions.IgnoreCase).Matches(newHtml);
                    string workHtml = newHtml;
                    foreach (Match m in badMatches)
                    {
                        string old = m.Value;
                        // Only the matched word is swapped for a fixed replacement; the
                        // surrounding boundary characters are kept.
                        string bad = old.Replace(m.Groups["net"].Value, "x:enativ");
                        workHtml = workHtml.Replace(old, bad);
                    }
                    // A word is recorded once however many times it matched.
                    if (newHtml != workHtml)
                    {
                        rejectUrl = true;
                        foundWords.Add(badword);
                        newHtml = workHtml;
                    }
                }
                // Removes the sentinel and the Hide markers, which restores masked good words to
                // their original text.
                newHtml = newHtml.Replace("&fiףnוaסl", "");
                newHtml = newHtml.Replace("[lלl]", "");
                #endregion
                if (rejectUrl)
                { String wordsListString = "";
                    foreach (String foundWord in foundWords)
                    { wordsListString = wordsListString + " " + foundWord; } Log.DebugEntry(HttpUtility.UrlDecode("Cleaned URL          " + origUrl + " found:" + wordsListString));
                    Log.DebugEntry(HttpUtility.UrlDecode("The clean version is " + newHtml));
                    return newHtml;
                }
                else
                {
                    // The empty string tells the caller the URL needs no change.
                    return "";
                }
            }
            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                return null;
            } // end try
        }
        /// <summary>
        /// Removes pictures: whole img and iframe tags are deleted, data:image src assignments in
        /// script are emptied, and image file names in parentheses or quotes get the extension
        /// "not", e.g. "pics/a.jpg" becomes "pics/a.not". Returns "" on an exception.
        /// </summary>
        static public string CleanHtmlWipeOutPictures(string origHtml)
        { string s = "DirtyWords::CleanHtmlWipeOutPictures ";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            { string html = origHtml;
                html = Regex.Replace(origHtml, @"\<img[^\<\>]*\>", "", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"\<iframe[^\<\>]*\>", "", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"\.src='data:image[^']*'", ".src=''", RegexOptions.IgnoreCase);
                // Path characters exclude angle brackets, quotes, &, @, #, parentheses, =, |, ?
                // and whitespace, so a reference carrying a query string is left as it is.
                String pathPattern = "[^\\<\\>\"'&@#\\(\\)=\\|\\?\\s]";
                // The lazy path still backtracks to the last dot before the extension, e.g.
                // "(a.b.png)" becomes "(a.b.not)".
                html = Regex.Replace(html, "\\((?<path>" + pathPattern + "+?\\.)(gif|jpg|png|bmp|jpeg)\\)", "(${path}not)", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, "\"(?<path>" + pathPattern + "+?\\.)(gif|jpg|png|bmp|jpeg)\"", "\"${path}not\"", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, "'(?<path>" + pathPattern + "+?\\.)(gif|jpg|png|bmp|jpeg)'", "'${path}not'", RegexOptions.IgnoreCase);
                return html;
            }
            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                return "";
            } // end try
        }

        // badWordCount is -1 if error
        static public TextFilterResult TextFilter(string origHtml, int sessionID)
        { string s = "DwTXF";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            {
                // Indexes each list by its upper-cased first character so the scan only compares
                // words that can start at the current position. An empty word throws on [0], and
                // the catch then returns -1.
                debStage = 20;
                Dictionary<char, List<string>> utf16Dictionary1 = new Dictionary<char, List<string>>();
                string[] words1 = BadWordsUTF16();
                foreach (string badWord in words1)
                { if (!utf16Dictionary1.ContainsKey(badWord.ToUpper()[0]))
                    { utf16Dictionary1[badWord.ToUpper()[0]] = new List<string>();
                    }
                    utf16Dictionary1[badWord.ToUpper()[0]].Add(badWord);
                }

                Dictionary<char, List<string>> utf16Dictionary2 = new Dictionary<char, List<string>>();
                string[] words2 = GoodWordsUTF16();
                foreach (string goodWord in words2)
                { if (!utf16Dictionary2.ContainsKey(goodWord.ToUpper()[0]))
                    { utf16Dictionary2[goodWord.ToUpper()[0]] = new List<string>();
                    }
                    utf16Dictionary2[goodWord.ToUpper()[0]].Add(goodWord);
                }

                #region Collecting in refs and sames
                debStage = 30;
                // One flag per distinct word, all false at first; duplicate words collapse into
                // one key.
                Dictionary<String, bool> badWordsInText = new Dictionary<String, bool>();
                String[] words = BadWordsUTF16();
                foreach (String word in words)
                { badWordsInText[word] = false;
                }
                Dictionary<String, bool> goodWordsInText = new Dictionary<String, bool>();
                String[] goodWords = GoodWordsUTF16();
                foreach (String word in goodWords)
                { goodWordsInText[word] = false;
                }
                // A cheap pre-scan over an upper-cased copy. Only the part of an entry before its
                // first space is compared, and without word boundaries, so "foo bar" is flagged
                // whenever "FOO" appears anywhere; the regex pass below decides actual matches.
                String html = origHtml.ToUpper();
                for (int i = 0; i < html.Length; ++i)
                { char c = html[i];
                    // Adds an empty list for characters no word starts with, so the lookup below
                    // never fails.
                    if (!utf16Dictionary1.ContainsKey(c))
                    { utf16Dictionary1[c] = new List<String>();
                    }
                    // html[i] contains a character as it appears in HTML
                    List<String> possWordList = utf16Dictionary1[c];
                    foreach (String word in possWordList)
                    { String modWord = word.ToUpper();
                        // modword contains a character that we will match to html[i] and the rest of the html
                        if (0 < modWord.IndexOf(' '))
                        { modWord = modWord.Substring(0, modWord.IndexOf(' '));
                        }
                        Boolean match = true;
                        for (int j = 0; j < modWord.Length; ++j)
                        { int htmlIdx = i + j;
                            // The bounds check stops a word from running past the end of the text.
                            if ((htmlIdx >= html.Length) || (modWord[j] != html[htmlIdx]))
                            { match = false;
                                break;
                            }
                        }
                        if (match)
                        { badWordsInText[word] = true;
                        }
                    }
                    #region same code for goodwords
                    if (!utf16Dictionary2.ContainsKey(c))
                    { utf16Dictionary2[c] = new List<String>();
                    }
                    // html[i] contains a character as it appears in HTML
                    possWordList = utf16Dictionary2[c];
                    foreach (String word in possWordList)
                    { String modWord = word.ToUpper();
                        // modword contains a character that we will match to html[i] and the rest of the html
                        if (0 < modWord.IndexOf(' '))
                        { modWord = modWord.Substring(0, modWord.IndexOf(' '));
                        }
                        Boolean match = true;
                        for (int j = 0; j < modWord.Length; ++j)
                        { int htmlIdx = i + j;
                            if ((htmlIdx >= html.Length) || (modWord[j] != html[htmlIdx]))
                            { match = false;
                                break;
                            }
                        }
                        if (match)
                        { goodWordsInText[word] = true;
                        }
                    }
                    #endregion same code for goodwords
                }
                #endregion
                #region Printing words
                string wordsListString = "";
                foreach (string word in badWordsInText.Keys)
                { if (badWordsInText[word])
                    { wordsListString = wordsListString+" "+word;
                    }
                }

                #endregion
                #region New code using dictionaries
                // Here the prefix and suffix are plain text, unlike the encoded forms in CleanUrl;
                // a space in an entry becomes the suffix, one whitespace, '_' or '-', and an
                // optional letter, with \b boundaries at both ends.
                debStage = 60;
                String addlPrefix = @"(מ|ש|ה|ו|כ|ל|ב|שה|מה|וה|ול)?";
                String addlSufix = @"(s|es|y|ual|iest|ing|יות|י|יים|ית|ים|ות)?";
                String html2 = origHtml;
                String[] netWords = GoodWordsUTF16();
                foreach (String netWord in netWords)
                {
                    // Only words the pre-scan flagged pay for the regex.
                    if (!goodWordsInText[netWord])
                    {
                        continue;
                    }
                    foreach (Match m in new Regex(@"\b"+addlPrefix+netWord.Replace(" ",addlSufix+@"[\s_\-][ה]?")+addlSufix+@"\b", RegexOptions.IgnoreCase).Matches(origHtml))
                    { // Replace the words in the html with masked versions
                        // Each matched good word is replaced in html2 by its Hide form, whose
                        // markers break the bad-word patterns applied next.
                        html2 = Regex.Replace(html2, @"\b"+m.Value+@"\b", Hide(m.Value));
                    }
                }
            #region Original code
                // Each flagged bad word is matched against the original text; its count is added
                // to the total and, e.g., three hits are logged as "word(3)".
                Int32 badWordCount = 0;
                List<String> wordsFoundList = new List<string>();
                
                words2 = BadWordsUTF16();
                foreach (String word2 in words2)
                {
                    if (!badWordsInText[word2])
                    {
                        continue;
                    }
                    String pattern2 = @"\b"+addlPrefix+word2.Replace(" ",addlSufix+@"[\s_\-][ה]?")+addlSufix+@"\b";
                    MatchCollection matches2 = new Regex(pattern2, RegexOptions.IgnoreCase).Matches(origHtml);
                    if (matches2.Count > 0)
                    {
                        wordsFoundList.Add(word2 + "(" + matches2.Count + ")");
                        badWordCount += matches2.Count;
                        // Matches in html2 are replaced by a placeholder token that the passes
                        // below either turn into dashes or wipe together with nearby words.
                        html2 = Regex.Replace(html2, pattern2, "-xסx-", RegexOptions.IgnoreCase);
                    }
                } // end for each word
            #endregion Original code

                debStage = 70;
                // Characters allowed in a bare attribute value: none of the listed delimiters and
                // no whitespace.
                String charMatch = @"([^\<\>""'&@#\(\)=\|\?\s]|_)";
                if (html2.Contains(@"-xסx-"))
                { html2 = Regex.Replace(html2, @"(?<before>(title|value)=[""'][^""']*)\-xסx\-(?<after>[^""']*[""'])", @"${before}-----${after}");
                } // sample(title) sample(value) probably bad: safe quoted substring
                if (html2.Contains(@"-xסx-"))
                { html2 = Regex.Replace(html2, @"(?<before>(href|src|alt)=[""']"+charMatch+@"*)\-xסx\-(?<after>"+charMatch+@"*[""'])", @"${before}-----${after}");
                } // safe quoted url string and word within repeated within one url.
                if (html2.Contains(@"-xסx-"))
                { html2 = Regex.Replace(html2, @"((\w+[\s\-,\.]+){0,5}\-xסx\-([\s\-,\.]+\w+){0,5})", @"-----");
                } // safe within a small number of formatting words from another plaintext word
                // Removes the Hide markers so the masked good words show again as written.
                html2 = html2.Replace("[lלl]","");
                #endregion

                debStage = 80;
                string wordsFoundListStr = "";
                if (badWordCount > 0)
                { foreach (string word2 in wordsFoundList)
                    { wordsFoundListStr += " " + word2; }
                }
                // The count is padded to three digits, e.g. 7 is logged as "007".
                Log.DebugEntry(s + debStage + " SessionID:" + sessionID + " Bad Word Count:" + badWordCount.ToString("D3") + " found:" + wordsFoundListStr);
                // Dump the processed html to a file
                DumpStringToFile(html2, "html after text filter");

                debStage = 90;
                return new TextFilterResult(html2, badWordCount);
            }

            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
                // On failure the original HTML is returned untouched.
                return new TextFilterResult(origHtml, -1);
            } // end try
        }
        /// <summary>
        /// Same as the two-argument overload, with session 0 in the log line.
        /// </summary>
        static public TextFilterResult TextFilter(string origHtml)
        { return TextFilter(origHtml, 0);
        }
        /// <summary>
        /// Takes the mutex, then clears the lists, the encoded caches and the loaded flag and
        /// restores the default quotas, so the next accessor call downloads for the current user.
        /// The finally releases the mutex on every exit.
        /// </summary>
        static private void InvalidateUserInformation()
        { string s = "DirtyWords::InvalidateUserInformation ";
            Exception exMemberFunction = null;
            int debStage = 000;
            try
            { if (permissionToGetDictionary!=null)
                // possible deadlock here for a logout and login followed by stall at permissionToGetDictionary.Waitone.
                { permissionToGetDictionary.WaitOne();
                }
                loadedDictionaries = false;
                badWordsListUTF16 = null;
                badWordsListUTF16UrlEncoded = null;
                goodWordsListUTF16 = null;
                goodWordsListUTF16UrlEncoded = null;
                HtmlPageRejectQuota = 10;
                HtmlPictureRemoveQuota = 04;
            }
            catch (Exception e)
            { exMemberFunction = e;
                Log.Entry(s+" debstage:"+debStage+" Error: "+e.Message);
            } // end try
            finally
            {
                if (permissionToGetDictionary != null)
                { permissionToGetDictionary.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Holds every key/value pair from the last successfully decrypted response; replaced whole
        /// on each download.
        /// </summary>
        static private Dictionary<string, string> ServerInformation = null;
        #endregion

        #region Logging
        /// <summary> Interleaves a marker between the characters of the text so that
        /// the word filters no longer match it.
        /// </summary>
        static private string Hide(string orig)
        {
            // E.g. with M the marker, "ab" becomes MaMbM; an empty string gives just M.
            string marker = "[lלl]";
            string markedUp = marker;
            if (0 < orig.Length)
            {
                int i = 0;
                do
                {
                    markedUp = markedUp + orig[i] + marker;
                    ++i;
                }
                while (i < orig.Length);
            }
            return markedUp;
        }

        /// <summary> While Tracing is set, writes the string with its description to a
        /// numbered file beside the log file.
        /// </summary>
        static private void DumpStringToFile(string str, string description)
        { string s = "DirtyWords::DumpStringToFile ";
            // Failures are logged and never passed to the caller.
            try
            { if (!Tracing)
                { return;
                }
                ++lastStringDumpFilename;
                // Dumps go into the log file's folder, which is created if it is missing.
                string folder = Path.GetDirectoryName(Log.LogFileName);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "Dump" + lastStringDumpFilename + ".txt"), description + Environment.NewLine + str);
            }
            catch (Exception e)
            { Log.Entry(s+" Error: "+e.Message);
            }
        }

        #endregion
    }
    /// <summary>
    /// Each Write or WriteLine opens the file, appends and closes it through File.AppendAllText, so
    /// no handle stays open between calls; IO exceptions propagate to the tracing caller.
    /// </summary>
    class ReopenedFileTraceListener : System.Diagnostics.TraceListener
    {
        protected string fileName;
        /// <summary>
        /// Passes the listener name to the base TraceListener; the second constructor leaves it at
        /// the base default.
        /// </summary>
        public ReopenedFileTraceListener(String f, String listenerName) : base(listenerName)
        {
            fileName = f;
        }
        public ReopenedFileTraceListener(String f)
        {
            fileName = f;
        }
        public override void Write(String message)
        {
            File.AppendAllText(fileName, message);
        }
        public override void WriteLine(String message)
        {
            File.AppendAllText(fileName, message + Environment.NewLine);
        }
    }
}
