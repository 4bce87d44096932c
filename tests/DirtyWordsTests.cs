/*
 * Tests the DirtyWords filter against a word-list server started as a separate process on a free
 * loopback port and reached through the default web proxy; it also tests picture wiping and the
 * Log class. The fixture is shared through the "DirtyWords" collection, so its classes run one
 * after another. Each test switches to a fresh user so the word list is downloaded again.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using Xunit;

namespace Wellavio.Tests
{
    /// <summary>
    /// Runs the word-list stand-in (stubs/WordListServer) on a free loopback port and points the
    /// standard proxy setting at it, as a user does with http_proxy.
    /// </summary>
    public class WordListServerFixture : IDisposable
    {
        readonly StubProcess server;
        public readonly int Port;

        public WordListServerFixture()
        {
            // The server starts before the proxy is set and DirtyWords.Init runs, so the first
            // download can reach it.
            Port = StubProcess.FreePort();
            server = new StubProcess("WordListServer.exe", Port.ToString());
            UseProxyPort(Port);
            DirtyWords.Init();
        }

        public static void UseProxyPort(int port)
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        static int userID = 1000;

        /// <summary>A user the filter has not seen yet, so that its words are downloaded again.</summary>
        public static void UseNewUser()
        {
            User user = new User("test user", "");
            // Interlocked.Increment gives every call a distinct ID, starting at 1001.
            user.WellavioUserID = Interlocked.Increment(ref userID);
            User.CurrentUser = user;
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    [CollectionDefinition("DirtyWords")]
    public class DirtyWordsCollection : ICollectionFixture<WordListServerFixture>
    {
    }

    [Collection("DirtyWords")]
    public class DirtyWordsTests
    {
        public DirtyWordsTests(WordListServerFixture server)
        {
            // Re-points the proxy for every test, because one test switches it to a port where
            // nothing listens.
            WordListServerFixture.UseProxyPort(server.Port);
            WordListServerFixture.UseNewUser();
        }

        [Fact]
        public void TextFilterCountsAndMasksBadWordsAndKeepsGoodWords()
        {
            TextFilterResult result = DirtyWords.TextFilter("<p>The casino.</p><p>A lottery.</p><p>A poker face.</p>", 7);

            // Three matches are counted while "A poker face." stays in the page unmasked; masked
            // words show up as dashes.
            Assert.Equal(3, result.DirtyWordsMatchCount);
            Assert.DoesNotContain("casino", result.ModifiedHtml);
            Assert.DoesNotContain("lottery", result.ModifiedHtml);
            Assert.Contains("A poker face.", result.ModifiedHtml);
            Assert.Contains("-----", result.ModifiedHtml);
        }

        [Fact]
        public void TextFilterCountsBothBadWordsThatStartAtTheSamePlace()
        {
            // "poker" and "poker chips" both start at the same letter of the page.
            Assert.Equal(2, DirtyWords.TextFilter("<p>Two poker chips.</p>").DirtyWordsMatchCount);
        }

        [Fact]
        public void TextFilterTakesTheQuotasFromTheServer()
        {
            // The quotas are set to other values first, so the assertions prove that TextFilter
            // overwrites them with the server's 7 and 3.
            DirtyWords.HtmlPageRejectQuota = 10;
            DirtyWords.HtmlPictureRemoveQuota = 4;

            DirtyWords.TextFilter("<p>nothing here</p>");

            Assert.Equal(7, DirtyWords.HtmlPageRejectQuota);
            Assert.Equal(3, DirtyWords.HtmlPictureRemoveQuota);
        }

        [Fact]
        public void TextFilterGivesMinusOneWhenTheWordsCannotBeDownloaded()
        {
            // A fresh free port has nothing listening, so the download fails; the count is then -1
            // and the HTML is returned unchanged.
            WordListServerFixture.UseProxyPort(StubProcess.FreePort());

            TextFilterResult result = DirtyWords.TextFilter("<p>The casino.</p>");

            Assert.Equal(-1, result.DirtyWordsMatchCount);
            Assert.Equal("<p>The casino.</p>", result.ModifiedHtml);
        }

        [Fact]
        public void CleanUrlReplacesBadWordsAndGivesEmptyForACleanUrl()
        {
            string cleaned = DirtyWords.CleanUrl("www.site.example/casino/news");

            // A bad word in the URL is replaced by a marker segment, while a clean URL gives ""
            // rather than the URL itself.
            Assert.Equal("www.site.example/x:enativ/news", cleaned);
            Assert.Equal("", DirtyWords.CleanUrl("www.site.example/news"));
        }

        [Fact]
        public void CleanUrlMatchesAHebrewFinalLetterWrittenAsARegularOne()
        {
            // The bad word ends in a final pe; before a suffix it is written as a regular pe.
            string url = "www.site.example/" + HttpUtility.UrlEncode("קלפים");

            Assert.Equal("www.site.example/x:enativ", DirtyWords.CleanUrl(url));
        }

        [Fact]
        public void TracingDumpsTheFilteredPageBesideTheLogFile()
        {
            // The dump is searched for next to the log file among files written from one second
            // before the call, so older dumps are ignored. Tracing is switched back off in finally
            // so that later tests write no dumps.
            string folder = Path.GetDirectoryName(Log.LogFileName);
            DirtyWords.Tracing = true;
            try
            {
                DateTime before = DateTime.Now.AddSeconds(-1);
                DirtyWords.TextFilter("<p>The casino tonight.</p>");

                string dump = null;
                foreach (string file in Directory.GetFiles(folder, "Dump*.txt"))
                    if (File.GetLastWriteTime(file) >= before)
                        dump = File.ReadAllText(file);
                Assert.NotNull(dump);
                Assert.StartsWith("html after text filter", dump);
                Assert.Contains("<p>-----.</p>", dump);
            }
            finally
            {
                DirtyWords.Tracing = false;
            }
        }
    }

    public class PictureWipeTests
    {
        [Fact]
        public void WipeOutPicturesRemovesImagesAndBreaksPicturePaths()
        {
            string html = DirtyWords.CleanHtmlWipeOutPictures(
                "<p>a<IMG src=\"x.gif\">b<iframe src=\"f.html\"></p><div style=\"background:url(pic.png)\" data-src='y.jpeg'></div>"
                + "<script>i.src='data:image/png;base64,AAAA';</script>");

            // img and iframe tags are removed, while image extensions inside url() and attributes
            // become ".not" whether double or single quoted. A data:image URL in script becomes an
            // empty string.
            Assert.Equal("<p>ab</p><div style=\"background:url(pic.not)\" data-src='y.not'></div><script>i.src='';</script>", html);
        }
    }

    public class LogTests
    {
        [Fact]
        public void EntryAppendsATimeStampedLineAndDebugEntryOnlyInDebugMode()
        {
            // A GUID makes these lines unique in a shared log file. DebugMode ends as false, and
            // each line must start with an HH:mm:ss.fff time.
            string mark = Guid.NewGuid().ToString("N");

            Log.Entry("entry " + mark);
            Log.DebugMode = false;
            Log.DebugEntry("hidden " + mark);
            Log.DebugMode = true;
            Log.DebugEntry("debug " + mark);
            Log.DebugMode = false;

            string log = File.ReadAllText(Log.LogFileName);
            Assert.Matches(@"(?m)^\d\d:\d\d:\d\d\.\d\d\d entry " + mark + "\r?$", log);
            Assert.Matches(@"(?m)^\d\d:\d\d:\d\d\.\d\d\d debug " + mark + "\r?$", log);
            Assert.DoesNotContain("hidden " + mark, log);
        }
    }
}
