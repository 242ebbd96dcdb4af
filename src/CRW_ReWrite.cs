using System;
using System.IO.Ports;
using Alien.ClassLibrary;

namespace PosIO
{
    /// <summary>
    /// Reads a swiped card from the reader on the serial port named by commPort in [CardRead] of
    /// PosIOConfig.ini; the card number is taken out of the track as CardReadXQ9449 does.
    /// </summary>
    public class CRW_ReWrite : ICardReader
    {
        private SerialPort _SerialPort = new SerialPort();
        private bool _IsSucceed = false;
        private string _ErrorMessage = "";

        #region ICardReader 成员

        public string GetCardNo(string cardNoBeforeFormat)
        {
            return new CardReadXQ9449().GetCardNo(cardNoBeforeFormat);
        }

        /// <summary>
        /// Waits at most 5 seconds for the track up to its closing '?'. On any failure IsSucceed is
        /// false, ErrorMessage holds why, and "" is returned.
        /// </summary>
        public string GetCardNo()
        {
            try
            {
                _SerialPort.PortName = Common.GetProfileString("CardRead", "commPort", AppDomain.CurrentDomain.BaseDirectory + @"\PosIOFiles\PosIOConfig.ini");
                _SerialPort.ReadTimeout = 5000;
                _SerialPort.Open();
                string track = _SerialPort.ReadTo("?") + "?";
                _IsSucceed = true;
                _ErrorMessage = "";
                return GetCardNo(track);
            }
            catch (Exception e)
            {
                _IsSucceed = false;
                _ErrorMessage = e.Message;
                return "";
            }
            finally
            {
                _SerialPort.Close();
            }
        }

        public bool IsSucceed
        {
            get { return _IsSucceed; }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
        }

        #endregion
    }
}
