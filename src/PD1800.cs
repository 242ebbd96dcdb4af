/*
 * Drives a customer display over a serial port through the IShow interface: callers set the port
 * name and amount strings, call Init to open the port and show Amount, call Pay to show PayAmount
 * and then GiveChange, and call Close to release the port. Each value goes out as the same
 * escape-prefixed command ending in 0x0D, with a different mode digit per value. Serial errors are
 * rethrown as a new exception that carries the original message plus a settings hint.
 */
using System;
using System.IO.Ports;

namespace PosIO
{
    public class PD1800 : IShow
    {
        #region IShow 成员

        /// <summary>
        /// Init opens this single port instance, and Close closes it.
        /// </summary>
        private System.IO.Ports.SerialPort _SerialPort = new SerialPort();
        /// <summary>
        /// Read only when Init opens a closed port, so a CommPort change while the port is open
        /// takes effect only after Close and another Init.
        /// </summary>
        private string _ComPort = "Com1";
        private string _PayAmount = "0";
        private string _Amount = "0";
        private string _GiveChange = "0";

        string IShow.CommPort
        {
            get { return _ComPort; }
            set { _ComPort=value; }
        }

        string IShow.PayAmount
        {
            get
            {
                return _PayAmount;
            }
            set
            {
                _PayAmount=value;
            }
        }

        string IShow.Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                _Amount=value;
            }
        }

        string IShow.GiveChange
        {
            get
            {
                return _GiveChange;
            }
            set
            {
                _GiveChange=value;
            }
        }

        void IShow.Pay()
        {
            try
            {
                _SerialPort.Write(((char)0x0C).ToString());
                _SerialPort.Write(((char)0x1B).ToString() + ((char)0x73).ToString()+"3");
                _SerialPort.Write(((char)0x1B).ToString() + ((char)0x51).ToString() + ((char)0x41).ToString()+"d"+_PayAmount+((char)0x0D).ToString());
                // Blocks the calling thread for 1200 ms so the paid amount stays on screen before
                // the change amount is written.
                System.Threading.Thread.Sleep(1200);
                _SerialPort.Write(((char)0x1B).ToString() + ((char)0x73).ToString() + "4");
                _SerialPort.Write(((char)0x1B).ToString() + ((char)0x51).ToString() + ((char)0x41).ToString() + "d" + _GiveChange + ((char)0x0D).ToString());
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
                // Skipping Open on an already open port lets Init be called again just to
                // redisplay Amount.
                if (!_SerialPort.IsOpen)
                {
                    _SerialPort.PortName = _ComPort;
                    _SerialPort.Open();
                }
                _SerialPort.BaudRate = 9600;
                _SerialPort.Write(((char)0x0C).ToString());
                _SerialPort.Write(((char)0x1B).ToString() + ((char)0x73).ToString() + "2");
                _SerialPort.Write(((char)0x1B).ToString() + ((char)0x51).ToString() + ((char)0x41).ToString() + "d" + _Amount + ((char)0x0D).ToString());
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
