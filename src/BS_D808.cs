/*
 * Holds a serial customer display driver and three ICardReader implementations. The driver has the
 * same Init, Pay and Close flow as the other display class, but it starts each sequence with ESC
 * "@" instead of a form feed. One card reader forwards every call to a CRW_ReWrite instance. The
 * other two cut the card number out of a raw swipe string, always report success with an empty
 * error message, and return an empty string from the no-argument GetCardNo.
 */
using System;
using System.IO.Ports;

namespace PosIO
{
    public class BS_D808 : IShow
    {
        private SerialPort _SerialPort = new SerialPort();
        private string _ComPort = "Com1";
        private string _PayAmount="0";
        private string _Amount="0";
        private string _GiveChange="0";

        #region IShow Members

        string IShow.CommPort
        {
            get { return _ComPort; }
            set { _ComPort = value; }
        }
        string IShow.PayAmount
        {
            get { return _PayAmount; }
            set { _PayAmount = value; }
        }
        string IShow.Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
        string IShow.GiveChange
        {
            get { return _GiveChange; }
            set { _GiveChange = value; }
        }

        /// <summary>
        /// Same sequence as Init, for the paid amount and then the change, with a trailing STX M
        /// command after the change is written.
        /// </summary>
        void IShow.Pay()
        {
            try
            {
                _SerialPort.Write(((char)0x1B).ToString() + "@");
                _SerialPort.Write(((char)0x1B).ToString() + "s" + "3");
               _SerialPort.Write((char)0x1B + "QA" + _PayAmount + "\r");
                System.Threading.Thread.Sleep(1200);
                _SerialPort.Write(((char)0x1B).ToString()+"s"+"4");
               _SerialPort.Write((char)0x1B + "QA" + _GiveChange + "\r");

               _SerialPort.Write(((char)0x02).ToString()+"M");
            }
            catch (Exception e)
            {
                // Failures are rewrapped in a plain Exception that carries the original message
                // plus a hint to check the display settings, with Source marking the display; the
                // original exception type and stack trace are not kept.
                Exception ex=new Exception(e.Message+"\n请检查关于显示屏的选项设置");
                ex.Source="显示屏";
                throw ex;
            }
        }
        void IShow.Init()
        {
            try
            {
                if (!_SerialPort.IsOpen)
                {
                    _SerialPort.PortName = _ComPort;
                    _SerialPort.Open();
                }
                // The baud rate is applied on every Init after the open check, so it takes effect
                // even when the port was already open.
                _SerialPort.BaudRate = 2400;
                _SerialPort.Write(((char)0x1B).ToString() + "@");
                _SerialPort.Write((((char)0x1B).ToString() +"s"+ "2"));
                _SerialPort.Write((char)0x1B + "QA" + _Amount + "\r");
            }
            catch(Exception e)
            {
                Exception ex = new Exception(e.Message+"\n请检查关于显示屏的选项设置");
                ex.Source = "显示屏";
                throw ex;
            }
        }

        void IShow.Close()
        {
            _SerialPort.Close();
        }

        #endregion

    }

    public class CardReader:ICardReader 
    {
        /// <summary>
        /// Each CardReader creates its own CRW_ReWrite instance when it is constructed.
        /// </summary>
        private ICardReader reader=new CRW_ReWrite();

        #region ICardReader 成员

        public string GetCardNo(string cardNoBeforeFormat)
        {
            return reader.GetCardNo(cardNoBeforeFormat);
        }

        public string GetCardNo()
        {
            return reader.GetCardNo();
        }

        public bool IsSucceed
        {
            get { return reader.IsSucceed; }
        }

        public string ErrorMessage
        {
            get { return reader.ErrorMessage; }
        }

        #endregion
    }
    public class CardReaderAxicon:ICardReader
    {
        #region ICardReader 成员

        string ICardReader.GetCardNo(string cardNoBeforeFormat)
        {
            string s = cardNoBeforeFormat;
            // Takes the characters between the first ';' and the first '='; for ";1234=5678?" i1
            // is 0, i2 is 5, i3 is 4 and the result is "1234". The input is returned unchanged if
            // ';' or '=' is absent, if '=' comes before ';', or if nothing lies between them; a
            // null input throws.
            int i1 = cardNoBeforeFormat.IndexOf(";");
            int i2 = cardNoBeforeFormat.IndexOf("=");
            int i3 = i2 - i1 - 1;
            if (i1 >= 0 && i3 > 0)
                s = cardNoBeforeFormat.Substring(i1 + 1, i3);
            return s;
        }

        string ICardReader.ErrorMessage
        {
            get { return ""; }
        }

        bool ICardReader.IsSucceed
        {
            get { return true; }
        }

        string ICardReader.GetCardNo()
        {
            return "";
        }

        #endregion

    }
    public class CardReadXQ9449:ICardReader
    {

        #region ICardReader 成员

        public string GetCardNo(string cardNoBeforeFormat)
        {
            string s = cardNoBeforeFormat;
            int i1 = cardNoBeforeFormat.IndexOf(";");
            // Same rule as the Axicon reader but ending at the first '?', so ";1234?" gives i1 0,
            // i2 5, i3 4 and returns "1234".
            int i2 = cardNoBeforeFormat.IndexOf("?");
            int i3 = i2 - i1 - 1;
            if (i1 >= 0 && i3 > 0)
                s = cardNoBeforeFormat.Substring(i1 + 1, i3);
            return s;
        }

        public string GetCardNo()
        {
            return "";
        }

        public bool IsSucceed
        {
            get { return true; }
        }

        public string ErrorMessage
        {
            get { return ""; }
        }

        #endregion
    }



}
