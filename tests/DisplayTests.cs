/*
 * Runs Init and then Pay for each display class over a virtual serial device and compares the
 * exact bytes sent. It also checks the exception thrown when the port is missing.
 */
using System;
using PosIO;
using Stubs;
using Xunit;

namespace PosIO.Tests
{
    public class DisplayTests
    {
        /// <summary>
        /// Each row gives the exact output for Amount 12.50 (Init) and for paid 20.00 and change
        /// 7.50 (Pay). The amounts appear verbatim inside each class's command bytes.
        /// </summary>
        [Theory]
        [InlineData(typeof(BOSHI_D808), "\x0C\x1Bs2\x1BQA12.50\r", "\x0C\x1Bs3\x1BQA20.00\r\x1Bs4\x1BQA7.50\r")]
        [InlineData(typeof(BS_D808), "\x1B@\x1Bs2\x1BQA12.50\r", "\x1B@\x1Bs3\x1BQA20.00\r\x1Bs4\x1BQA7.50\r\x02M")]
        [InlineData(typeof(PD1800), "\x0C\x1Bs2\x1BQAd12.50\r", "\x0C\x1Bs3\x1BQAd20.00\r\x1Bs4\x1BQAd7.50\r")]
        [InlineData(typeof(PDVFD8C), "\x0C\x1Fs2\x1F_32\x1FP1\x1Bs2\x1BQA12.50\r\x02M",
            "\x0C\x1Fs2\x1F_32\x1Bs3\x1BQA20.00\r\x1Bs4\x1BQA7.50\r\x1FP1\x02M")]
        public void InitShowsAmountAndPayShowsPaidThenChange(Type displayClass, string init, string pay)
        {
            IShow show = (IShow)Activator.CreateInstance(displayClass);
            using (var device = new VirtualSerialDevice("Com1"))
            {
                show.CommPort = "Com1";
                show.Amount = "12.50";
                show.Init();
                // Received returns only what arrived since its last call, so this covers Init
                // alone.
                Assert.Equal(init, device.Received());
                show.PayAmount = "20.00";
                show.GiveChange = "7.50";
                show.Pay();
                Assert.Equal(pay, device.Received());
                // Close runs inside the using block, so the port is closed before Dispose deletes
                // its link.
                show.Close();
            }
        }

        [Fact]
        public void InitOnMissingPortThrowsDisplayError()
        {
            IShow show = new BOSHI_D808();
            show.CommPort = "NoSuchPort";
            // Assert.Throws matches only the exact type Exception, not a subclass.
            Exception e = Assert.Throws<Exception>(() => show.Init());
            Assert.Equal("显示屏", e.Source);
            // Only the fixed suffix is checked, because the start of the message comes from the
            // failed open.
            Assert.EndsWith("\n请检查关于显示屏的选项设置", e.Message);
        }
    }
}
