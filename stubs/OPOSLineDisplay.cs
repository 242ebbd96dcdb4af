// Stand-in for the OPOS line display control and its device: there is no COM and no OPOS here. It
// keeps the control's open and enabled states, answers OPOS result codes, and writes to the console
// what the display shows.
using System;

namespace OposLineDisplay_1_11_Lib
{
    public class OPOSLineDisplayClass
    {
        private const int OPOS_SUCCESS = 0;
        private const int OPOS_E_CLOSED = 101;
        private const int OPOS_E_DISABLED = 105;
        private string _DeviceName = null;

        public bool DeviceEnabled { get; set; }

        public int Open(string deviceName)
        {
            _DeviceName = deviceName;
            return OPOS_SUCCESS;
        }

        public int ClaimDevice(int timeout)
        {
            return Check(false);
        }

        public int ClearText()
        {
            int result = Check(true);
            if (result == OPOS_SUCCESS)
                Console.WriteLine(_DeviceName + " cleared");
            return result;
        }

        public int DisplayTextAt(int row, int column, string data, int attribute)
        {
            int result = Check(true);
            if (result == OPOS_SUCCESS)
                Console.WriteLine(_DeviceName + " [" + row + "," + column + "] " + data);
            return result;
        }

        public int ReleaseDevice()
        {
            return Check(false);
        }

        public int Close()
        {
            int result = Check(false);
            _DeviceName = null;
            DeviceEnabled = false;
            return result;
        }

        private int Check(bool mustBeEnabled)
        {
            if (_DeviceName == null)
                return OPOS_E_CLOSED;
            return mustBeEnabled && !DeviceEnabled ? OPOS_E_DISABLED : OPOS_SUCCESS;
        }
    }
}
