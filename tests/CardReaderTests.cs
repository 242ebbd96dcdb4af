using System;
using PosIO;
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
    }
}
