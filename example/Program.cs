/*
 * Runs a display or card reader class from the command line and prints what it sends or returns.
 * The show command creates the named display class, points it at a virtual serial device linked as
 * "Com1", and prints the bytes that Init and then Pay write. The display command drives the
 * factory's line display. The card command parses the given track, then sends it through a virtual
 * device on the configured port while GetCardNo() reads it. Any other arguments print usage and
 * return 2.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alien.ClassLibrary;
using PosIO;
using Stubs;

// Runs the PosIO displays and card readers on the stand-ins:
//   show CLASS AMOUNT PAID CHANGE | display TEXT | card TRACK
class Program
{
    /// <summary>
    /// Each character below space becomes its two-digit hex code in angle brackets, so an escape
    /// character prints as "&lt;1B&gt;" and a carriage return as "&lt;0D&gt;".
    /// </summary>
    static string Readable(string bytes)
    {
        return string.Concat(bytes.Select(c => c < ' ' ? "<" + ((int)c).ToString("X2") + ">" : c.ToString()));
    }

    static int Main(string[] args)
    {
        // With no arguments FirstOrDefault gives null, which matches no case and falls through to
        // usage.
        switch (args.FirstOrDefault())
        {
            case "show" when args.Length == 5:
                // Passing true to GetType makes an unknown class name throw instead of giving
                // null, and the cast fails unless the class implements IShow.
                IShow show = (IShow)Activator.CreateInstance(typeof(IShow).Assembly.GetType("PosIO." + args[1], true));
                // The device must exist before Init so that opening "Com1" finds the link in the
                // current folder.
                using (var device = new VirtualSerialDevice("Com1"))
                {
                    show.CommPort = "Com1";
                    show.Amount = args[2];
                    show.Init();
                    // Received waits for 200 ms of silence, so it takes all of Init's output
                    // before Pay writes.
                    Console.WriteLine("Init: " + Readable(device.Received()));
                    show.PayAmount = args[3];
                    show.GiveChange = args[4];
                    show.Pay();
                    Console.WriteLine("Pay:  " + Readable(device.Received()));
                    show.Close();
                }
                return 0;
            case "display" when args.Length == 2:
                IPOSDisplay display = PosIOFactory.GetPOSDisplay();
                Console.WriteLine("OpenDivice: " + display.OpenDivice());
                Console.WriteLine("DisplayText: " + display.DisplayText(args[1]));
                Console.WriteLine("CloseDivice: " + display.CloseDivice());
                return 0;
            case "card" when args.Length == 2:
                ICardReader reader = PosIOFactory.GetCardReader();
                Console.WriteLine("GetCardNo(track): " + reader.GetCardNo(args[1]));
                // The device is linked under the port from the [CardRead] commPort key, the same
                // key the reader's GetCardNo() opens.
                string port = Common.GetProfileString("CardRead", "commPort", AppDomain.CurrentDomain.BaseDirectory + @"\PosIOFiles\PosIOConfig.ini");
                using (var device = new VirtualSerialDevice(port))
                {
                    // The 500 ms delay gives the reader time to open the port before the track is
                    // written.
                    Task swipe = Task.Run(() => { Thread.Sleep(500); device.Send(args[1]); });
                    Console.WriteLine("GetCardNo(): " + reader.GetCardNo());
                    Console.WriteLine("IsSucceed: " + reader.IsSucceed);
                    Console.WriteLine("ErrorMessage: " + reader.ErrorMessage);
                    // Waiting keeps the device undisposed until the send has finished.
                    swipe.Wait();
                }
                return 0;
        }
        Console.Error.WriteLine("usage: show CLASS AMOUNT PAID CHANGE | display TEXT | card TRACK");
        return 2;
    }
}
