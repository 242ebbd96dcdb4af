/*
 * Writes PosIOConfig.ini to choose the reader and display classes, then checks what PosIOFactory
 * returns. Names of existing classes give instances of those types, and unknown names give null.
 * The TW5500 test captures the console to see the text that the line display writes.
 */
using System;
using System.IO;
using PosIO;
using Xunit;

// The tests rewrite PosIOConfig.ini, capture the console and link the same port names.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PosIO.Tests
{
    public class FactoryTests
    {
        /// <summary>
        /// Writes the PosIOConfig.ini that PosIOFactory reads in the test's output folder.
        /// </summary>
        public static void WriteConfig(string cardReader, string display)
        {
            // The PosIOFiles folder must already exist in the output folder, or WriteAllText
            // throws. The port is fixed at COM2, the port the card reader tests link.
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "PosIOFiles", "PosIOConfig.ini"),
                "[CardRead]\nclassName=" + cardReader + "\ncommPort=COM2\n\n[POSDisplay]\nclassName=" + display + "\n");
        }

        [Fact]
        public void CreatesTheClassesThatTheConfigNames()
        {
            WriteConfig("CardReaderAxicon", "TW5500");
            Assert.IsType<CardReaderAxicon>(PosIOFactory.GetCardReader());
            Assert.IsType<TW5500>(PosIOFactory.GetPOSDisplay());
        }

        [Fact]
        public void NameThatIsNoClassGivesNull()
        {
            WriteConfig("NoSuchReader", "NoSuchDisplay");
            // Unknown class names are expected to give null rather than throw.
            Assert.Null(PosIOFactory.GetCardReader());
            Assert.Null(PosIOFactory.GetPOSDisplay());
        }

        [Fact]
        public void TW5500ShowsTextOnTheLineDisplay()
        {
            WriteConfig("CardReader", "TW5500");
            IPOSDisplay display = PosIOFactory.GetPOSDisplay();
            // The line display prints what it shows to the console, so output is redirected here
            // and restored in finally. The restore runs even when an assert fails, so later tests
            // write to the real console.
            TextWriter console = Console.Out;
            var shown = new StringWriter();
            Console.SetOut(shown);
            try
            {
                // Zero is the success code; DisplayText also fails unless opening left the device
                // enabled.
                Assert.Equal(0, display.OpenDivice());
                Assert.Equal(0, display.DisplayText("Welcome"));
                Assert.Equal(0, display.CloseDivice());
            }
            finally
            {
                Console.SetOut(console);
            }
            // The line has the form "device [row,column] text", so TW5500 is expected to open
            // NEC.FIP.1 and write at row 0, column 0.
            Assert.Contains("NEC.FIP.1 [0,0] Welcome", shown.ToString());
        }
    }
}
