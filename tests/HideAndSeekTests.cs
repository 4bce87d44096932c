using Xunit;

namespace Wellavio.Tests
{
    public class HideAndSeekTests
    {
        [Fact]
        public void RevealGivesBackWhatHideHid()
        {
            string hidden = HideAndSeek.Hide("user#1#Bad#(ab|cd)", "key");

            Assert.NotEqual("user#1#Bad#(ab|cd)", hidden);
            Assert.Equal("user#1#Bad#(ab|cd)", HideAndSeek.Reveal(hidden, "key"));
        }
    }
}
