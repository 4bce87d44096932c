/*
 * Checks ContentFilter's phrase matching, its joining of words with a break character, and the
 * rule that Google results are filtered only when category filtering is on and the black-category
 * list is not empty.
 */
using Xunit;

namespace Wellavio.Tests
{
    public class ContentFilterTests
    {
        [Fact]
        public void ShouldBlockWordFindsThePhraseWithItsSeparatorsAndUrlEncoded()
        {
            ContentFilter filter = new ContentFilter();

            // By these cases, the phrase is matched in lower case against the text as given: "Red
            // Car" finds "red car", but "red car" misses "A Red Car". A URL-encoded "+" counts as
            // a space, and "_" joins the words only when it is listed among the separators.
            Assert.True(filter.shouldBlockWord("a red car here", "Red Car", "-_"));
            Assert.True(filter.shouldBlockWord("q=red+car", "red car", null));
            Assert.True(filter.shouldBlockWord("the red_car page", "red car", "-_"));
            Assert.False(filter.shouldBlockWord("the red_car page", "red car", null));
            Assert.False(filter.shouldBlockWord("A Red Car", "red car", "-_"));
        }

        [Fact]
        public void ReplaceSpaceWithBreakDropsEmptyPiecesAndPadsOuterWhitespace()
        {
            ContentFilter filter = new ContentFilter();

            // Empty pieces between spaces are dropped, so " red  car " becomes "red-car". Leading
            // whitespace gains a space, so "\tred car" becomes " \tred_car".
            Assert.Equal("red-car", filter.replaceSpaceWithBreak(" red  car ", (sbyte)'-'));
            Assert.Equal(" \tred_car", filter.replaceSpaceWithBreak("\tred car", (sbyte)'_'));
        }

        [Fact]
        public void GoogleResultsAreFilteredOnlyForBlackCategoriesWithCategoryFilteringOn()
        {
            ContentFilter filter = new ContentFilter();
            Assert.False(filter.EnableFilterGoogleResults);

            // Black categories alone are not enough; filtering turns on only together with
            // EnableCategoryFiltering, and an empty list turns it off again.
            filter.setBlackCategories("3,17");
            Assert.False(filter.EnableFilterGoogleResults);

            filter.EnableCategoryFiltering = true;
            Assert.True(filter.EnableFilterGoogleResults);
            Assert.Equal(new[] { 3, 17 }, filter.blackCategories.GetCategories());

            filter.setBlackCategories("");
            Assert.False(filter.EnableFilterGoogleResults);
        }
    }
}
