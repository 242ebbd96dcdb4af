/*
 * Checks that card numbers are taken out of track text and that the configured reader reads a
 * swipe from its serial port. The theory expects that a track starting with ';' gives the digits
 * before '=' or '?', and that a track without the leading ';', or with no digits, comes back
 * unchanged. Two facts run GetCardNo() against a virtual device that sends a track, and against no
 * device at all.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PosIO;
using Stubs;
using Xunit;

namespace PosIO.Tests
{
    public class CardReaderTests
    {
        [Theory]
        [InlineData(typeof(CardReaderAxicon), ";6225880012345678=4912?", "6225880012345678")]
        [InlineData(typeof(CardReaderAxicon), "6225880012345678=4912?", "6225880012345678=4912?")]
        [InlineData(typeof(CardReaderAxicon), ";=4912?", ";=4912?")]
        [InlineData(typeof(CardReadXQ9449), ";6225880012345678?", "6225880012345678")]
        [InlineData(typeof(CardReadXQ9449), "6225880012345678?", "6225880012345678?")]
        [InlineData(typeof(CardReadXQ9449), ";?", ";?")]
        public void TakesCardNumberOutOfTrack(Type readerClass, string track, string cardNo)
        {
            ICardReader reader = (ICardReader)Activator.CreateInstance(readerClass);
            Assert.Equal(cardNo, reader.GetCardNo(track));
        }

        [Fact]
        public void CardReaderReadsTheSwipeOnTheConfiguredPort()
        {
            FactoryTests.WriteConfig("CardReader", "TW5500");
            ICardReader reader = PosIOFactory.GetCardReader();
            // "COM2" matches the commPort that WriteConfig always writes.
            using (var device = new VirtualSerialDevice("COM2"))
            {
                // The send is delayed so that GetCardNo() has opened the port before the track
                // arrives.
                Task swipe = Task.Run(() => { Thread.Sleep(500); device.Send(";6225880012345678?"); });
                Assert.Equal("6225880012345678", reader.GetCardNo());
                Assert.True(reader.IsSucceed);
                swipe.Wait();
            }
        }

        [Fact]
        public void CardReaderWithNoDeviceFails()
        {
            FactoryTests.WriteConfig("CardReader", "TW5500");
            ICardReader reader = PosIOFactory.GetCardReader();
            // No link named COM2 exists here, because the previous test's device deletes it on
            // dispose. So the reader is expected to fail with "" and a message instead of
            // throwing.
            Assert.Equal("", reader.GetCardNo());
            Assert.False(reader.IsSucceed);
            Assert.NotEqual("", reader.ErrorMessage);
        }
    }
}
