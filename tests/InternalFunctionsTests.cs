/*
 * Checks the regular-expression extractors in internalFunctions against a small page that mixes
 * double and single quotes, along with its URL cleaner and escape decoders.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Wellavio.Tests
{
    public class InternalFunctionsTests
    {
        const string Page = "<html><head>"
            + "<meta name=\"keywords\" content=\"cars, boats\">"
            + "<meta content='a page' name='description'>"
            + "<link rel=\"stylesheet\" href=\"site.css\">"
            + "<script src='app.js'></script>"
            + "</head><body>"
            + "<img alt=\"a cat\" src=\"cat.png\">"
            + "<embed src='movie.swf'><embed src=\"clip.swf\">"
            + "</body></html>";

        /// <summary>
        /// Takes capture group 1 of each match, which is the extracted attribute value.
        /// </summary>
        static List<string> Values(List<Match> matches)
        {
            return matches.ConvertAll(m => m.Groups[1].Value);
        }

        [Fact]
        public void ExtractorsTakeTheFirstTagOfEachQuoteStyle()
        {
            // Each quote style's pattern gives its first match, with the double-quoted result
            // first: "clip.swf" comes before "movie.swf". A meta tag with content before name is
            // found only by the reversed extractor, which yields the name.
            Assert.Equal(new[] { "clip.swf", "movie.swf" }, Values(internalFunctions.getAllSrcsFromTags(Page, "embed")));
            Assert.Equal(new[] { "site.css", "app.js" }, Values(internalFunctions.getAllExternalResources(Page)));
            Assert.Equal(new[] { "cars, boats" }, Values(internalFunctions.getAllMetaData(Page)));
            Assert.Equal(new[] { "description" }, Values(internalFunctions.getAllMetaDataReversed(Page)));
            Assert.Equal(new[] { "site.css" }, Values(internalFunctions.getAllExcludedLinkHrefs(Page, new[] { "stylesheet" })));
            // Each img pattern gives its first match; both quote patterns take a double-quoted tag.
            Assert.Equal(new[] { "cat.png", "cat.png" }, Values(internalFunctions.getAllImagesWithData(Page)));
        }

        [Fact]
        public void SingleQuotedValuesAreTakenUpToTheirClosingQuote()
        {
            // Single-quoted values run to their closing quote, so spaces and hyphens stay inside.
            // The img case shows that a title value is returned.
            Assert.Equal(new[] { "a cat" }, Values(internalFunctions.getAllImagesWithData("<img src='cat.png' title='a cat'>")));
            Assert.Equal(new[] { "home.png" }, Values(internalFunctions.getAllImagesWithData("<area alt='home' src='home.png'>")));
            Assert.Equal(new[] { "my-cat.png" }, Values(internalFunctions.getAllImagesWithData("<img src='my-cat.png'>")));
            Assert.Equal(new[] { "a page" }, Values(internalFunctions.getAllMetaData("<meta name='description' content='a page'><p class='x'>")));
            Assert.Equal(new[] { "keywords" }, Values(internalFunctions.getAllMetaDataReversed("<meta content='a' name='keywords'><meta content='b' name='description'>")));
        }

        [Fact]
        public void ExtractorsGiveNullForAnEmptyPageAndAnEmptyListWithoutTags()
        {
            // An empty page or a null exclusion list gives null, while a page without matching
            // tags gives an empty list.
            Assert.Null(internalFunctions.getAllSrcsFromTags("", "img"));
            Assert.Null(internalFunctions.getAllExcludedLinkHrefs("<p>", null));
            Assert.Empty(internalFunctions.getAllExternalResources("<p>no tags</p>"));
        }

        [Fact]
        public void JsonFieldsAreWalkedFromTheFirstKey()
        {
            // Returns the first key's Match; NextMatch walks to the next key whatever its quote
            // style, and an array with no keys gives null.
            Match field = internalFunctions.getAllJSONFields("{\"name\": \"x\", 'age': 3}");

            Assert.Equal("name", field.Groups[1].Value);
            Assert.Equal("age", field.NextMatch().Groups[1].Value);
            Assert.Null(internalFunctions.getAllJSONFields("[1, 2]"));
        }

        [Fact]
        public void CleanUrlDropsTheSchemeSlashesEntitiesAndFragment()
        {
            // The scheme, the fragment and a trailing backslash are dropped, and "&amp;" and
            // "&quot;" are decoded. A "//" prefix is dropped too, so "//cdn.example/app.js"
            // becomes "cdn.example/app.js".
            Assert.Equal("site.example/a?b=1&c=\"2\"", internalFunctions.cleanURL("http://site.example/a?b=1&amp;c=&quot;2&quot;#top"));
            Assert.Equal("site.example/a", internalFunctions.cleanURL("https://site.example/a\\"));
            Assert.Equal("cdn.example/app.js", internalFunctions.cleanURL("//cdn.example/app.js"));
        }

        [Fact]
        public void DecodersTurnEscapesIntoCharacters()
        {
            // Decimal "&#65;" and hex "&x41;" escapes are decoded even when their "&" is written
            // as "&amp;", so "&amp;#32;" becomes a space.
            Assert.Equal("שלום", internalFunctions.DecodeEncodedNonAsciiCharacters("\\u05e9\\u05dc\\u05d5\\u05dd"));
            Assert.Equal("A d", internalFunctions.DecodeEncodedAsciiCharactersXDec("&#65;&amp;#32;&#100;"));
            Assert.Equal("A J", internalFunctions.DecodeEncodedAsciiCharactersXHex("&x41;&amp;x20;&x4a;"));
        }
    }
}
