// Stand-in for a device on a serial port (a customer display, a card reader): there are no serial
// ports here. It opens a pseudo-terminal and links its other end at the port name, so that
// SerialPort opens that end under the name; Received gives what the host wrote, Send plays data
// from the device.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class VirtualSerialDevice : IDisposable
    {
        private const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;
        private readonly int _Master;
        private readonly string _PortName;

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int close(int fd);

        /// <summary>
        /// A relative portName, such as "Com1", is a link in the current folder.
        /// </summary>
        public VirtualSerialDevice(string portName)
        {
            _Master = posix_openpt(O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (_Master < 0 || grantpt(_Master) != 0 || unlockpt(_Master) != 0)
                throw new IOException("no pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            _PortName = portName;
            File.Delete(portName);
            File.CreateSymbolicLink(portName, Marshal.PtrToStringAnsi(ptsname(_Master)));
        }

        /// <summary>
        /// What the host wrote since the last call; it waits until no byte has come for 200 ms.
        /// </summary>
        public string Received()
        {
            var received = new StringBuilder();
            byte[] buffer = new byte[4096];
            int count;
            do
            {
                Thread.Sleep(200);
                count = 0;
                for (int n; (n = (int)read(_Master, buffer, buffer.Length)) > 0; count += n)
                    received.Append(Encoding.ASCII.GetString(buffer, 0, n));
            } while (count > 0);
            return received.ToString();
        }

        public void Send(string data)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(data);
            write(_Master, bytes, bytes.Length);
        }

        public void Dispose()
        {
            File.Delete(_PortName);
            close(_Master);
        }
    }
}
