/*
 * Drives a serial customer pole display for a point-of-sale: Init opens the configured port at
 * 2400 baud, sends a form feed and shows the amount, Pay shows the paid amount and then the
 * change, and Close releases the port. The port name and amounts are strings set through the IShow
 * properties beforehand and written to the device exactly as given. Init must run before Pay,
 * because Pay never opens the port.
 */
using System;
using System.IO.Ports;

namespace PosIO
{
    public class BOSHI_D808 : IShow
    {
        /// <summary>
        /// A single port object lives for the whole instance, and Init sets PortName only while the
        /// port is closed, so changing CommPort after the port is open has no effect until Close.
        /// </summary>
        private SerialPort _SerialPort = new SerialPort();
        private string _ComPort = "Com1";
        private string _PayAmount = "0";
        private string _Amount = "0";
        private string _GiveChange = "0";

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

        void IShow.Pay()
        {
            try
            {
                _SerialPort.Write(((char)0x0C).ToString());
                _SerialPort.Write((((char)0x1B).ToString() + "s" + "3"));
                _SerialPort.Write((char)0x1B + "QA" + _PayAmount + "\r");
                // Holds the paid amount on screen for 1.2 seconds, blocking the caller, before the
                // change value is written.
                System.Threading.Thread.Sleep(1200);
                _SerialPort.Write((((char)0x1B).ToString() + "s" + "4"));
                _SerialPort.Write((char)0x1B + "QA" + _GiveChange + "\r");
            }
            catch (Exception e)
            {
                Exception ex = new Exception(e.Message + "\n请检查关于显示屏的选项设置");
                ex.Source = "显示屏";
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
                _SerialPort.BaudRate = 2400;
                _SerialPort.Write(((char)0x0C).ToString());
                _SerialPort.Write(((char)0x1B).ToString() + "s" + "2");
                _SerialPort.Write((char)0x1B + "QA" + _Amount + "\r");
            }
            catch (Exception e)
            {
                Exception ex = new Exception(e.Message + "\n请检查关于显示屏的选项设置");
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
  
}
