using Syrator.Hardware.Msr;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// A raw card swipe (as the keyboard-wedge and serial readers collect it) split into its
    /// tracks.
    /// </summary>
    public class CardSwipeTests
    {
        [Fact]
        public void SplitsASwipeIntoTracks()
        {
            MagCardHelper.Parse("%B4111111111111111^DOE/JOHN^2512101?;4111111111111111=2512101?+0123456789?", out var track1, out var track2, out var track3);
            Assert.Equal("B4111111111111111^DOE/JOHN^2512101", track1);
            Assert.Equal("4111111111111111=2512101", track2);
            Assert.Equal("0123456789", track3);

            MagCardHelper.Parse("%E?;6012345678=4912?", out track1, out track2, out track3);
            Assert.Equal(string.Empty, track1);
            Assert.Equal("6012345678=4912", track2);
        }
    }
}
