/*
 * Provides point-of-sale device helpers: an event-argument type carrying an image and a step
 * number, a display driven through an OPOS line display control, a display driven by writing
 * control strings to a serial port, and a factory. The factory reads a class name from an INI file
 * and creates that class by reflection, so callers get an interface instance without naming the
 * concrete type.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Reflection;
using Alien.ClassLibrary;
using OposLineDisplay_1_11_Lib;

namespace PosIO
{
	/// <summary>
	/// FingerprintEventArgs 的摘要说明。
	/// </summary>
	public class FingerprintEventArgs : EventArgs
	{
		public Bitmap Image
		{
			get{return _Image;}
			set{_Image=value;}
		}
		public int Step
		{
			get{return _Step;}
			set{_Step=value;}
		}

		#region 字段

		private Bitmap _Image=null;
		/// <summary>
		/// Defaults mean no image has been set and no step reported yet.
		/// </summary>
		private int _Step=-1;


		#endregion
		#region 构造函数
		public FingerprintEventArgs()
		{
		}
		#endregion
	}

	public class TW5500:IPOSDisplay
	{
		private OPOSLineDisplayClass OPOSldc = new OPOSLineDisplayClass();
		public TW5500()
		{
		}
		/// <summary>
		/// Returns the Open code when it is non-zero; otherwise it returns the ClaimDevice code,
		/// and the device is enabled either way.
		/// </summary>
		public int OpenDivice()
		{
			int intRet = 0;
			intRet = OPOSldc.Open("NEC.FIP.1");
			if(intRet==0)
			{
				intRet=OPOSldc.ClaimDevice(0);	
				OPOSldc.DeviceEnabled=true;
			}
			return intRet;
		}
		public int CloseDivice()
		{
			// Each call overwrites intRet, so only the result of Close reaches the caller.
			int intRet = 0;
			intRet = OPOSldc.ClearText();
			OPOSldc.DeviceEnabled=false;
			intRet=OPOSldc.ReleaseDevice();
			intRet = OPOSldc.Close();
			return intRet;
		}
		public int DisplayText(string data)
		{
			// The display is cleared first so the new text never mixes with old text; it is
			// written at row 0, column 0.
			OPOSldc.ClearText();
			return OPOSldc.DisplayTextAt(0,0, data, 0);
		}

		public int ClearText()
		{
			return OPOSldc.ClearText();
		}
	}

    
    /// <summary>
    /// The members are explicit IShow implementations, so they are reachable only through an IShow
    /// reference.
    /// </summary>
    public class PDVFD8C : IShow
    {
        private SerialPort _SerialPort = new SerialPort();

        private string _ComPort = "Com1";
        string IShow.CommPort
        {
            get { return _ComPort; }

            set { _ComPort = value; }
        }

        private string _PayAmount = "0";
        string IShow.PayAmount
        {
            get { return _PayAmount; }

            set { _PayAmount = value; }
        }

        private string _Amount = "0";
        string IShow.Amount
        {
            get { return _Amount; }

            set { _Amount = value; }
        }

        private string _GiveChange = "0";

        string IShow.GiveChange
        {
            get { return _GiveChange; }

            set { _GiveChange = value; }
        }

        /// <summary>
        /// Needs the port opened by Init; the 1200 ms pause keeps the paid amount on screen before
        /// the change amount is written.
        /// </summary>
        void IShow.Pay()
        {
            try
            {
                _SerialPort.Write(((char)0x0C).ToString());

                _SerialPort.Write(((char)0x1F).ToString() + 's' + '2');
                _SerialPort.Write(((char)0x1F).ToString() + "_" + '3' + '2');
                _SerialPort.Write(((char)0x1B).ToString() + 's' + '3');
                _SerialPort.Write(((char)0x1B).ToString() + 'Q' + 'A' + _PayAmount + '\r');
                Thread.Sleep(1200);
                _SerialPort.Write(((char)0x1B).ToString() + 's' + '4');
                _SerialPort.Write(((char)0x1B).ToString() + 'Q' + 'A' + _GiveChange + '\r');


                _SerialPort.Write(((char)0x1F).ToString() + 'P' + '1');
                _SerialPort.Write(((char)0x02).ToString() + 'M');
            }
            catch (Exception ex)
            {
                // The original exception is not kept as an inner exception, so only its message
                // survives.
                Exception posio = new Exception(ex.Message + "\n请检查关于显示屏的选项设置");
                posio.Source = "显示屏";
                throw posio;
            }
        }

        void IShow.Init()
        {
            try
            {
                // The port name is applied only when the port is closed, so a CommPort change
                // takes effect after Close and a new Init.
                if (!_SerialPort.IsOpen)
                {
                    _SerialPort.PortName = _ComPort;
                    _SerialPort.Open();
                }
                //设置串口属性
                _SerialPort.BaudRate = 2400;

                _SerialPort.Write(((char)0x0C).ToString());
                _SerialPort.Write(((char)0x1F).ToString() + 's' + '2');
                _SerialPort.Write(((char)0x1F).ToString() + "_" + '3' + '2');


                _SerialPort.Write(((char)0x1F).ToString() + 'P' + '1');

                _SerialPort.Write(((char)0x1B).ToString() + 's' + '2');
                _SerialPort.Write(((char)0x1B).ToString() + 'Q' + 'A' + _Amount + '\r');

                _SerialPort.Write(((char)0x02).ToString() + 'M');

            }
            catch (Exception ex)
            {
                Exception posio = new Exception(ex.Message + "\n请检查关于显示屏的选项设置");
                posio.Source = "显示屏";
                throw posio;
            }
        }

        void IShow.Close()
        {
            _SerialPort.Close();
        }
    }

	/// <summary>
	/// Both methods read the className key from PosIOConfig.ini under the application base
	/// directory and prefix "PosIO."; for example, TW5500 creates PosIO.TW5500. An unknown type
	/// name, or a type lacking the interface, yields null.
	/// </summary>
	public class PosIOFactory
	{
		public static ICardReader GetCardReader()
		{
			return Assembly.GetExecutingAssembly().CreateInstance("PosIO."+Common.GetProfileString("CardRead","className",AppDomain.CurrentDomain.BaseDirectory+@"\PosIOFiles\PosIOConfig.ini")) as ICardReader ;
		}

		public static IPOSDisplay GetPOSDisplay()
		{
			return Assembly.GetExecutingAssembly().CreateInstance("PosIO."+Common.GetProfileString("POSDisplay","className",AppDomain.CurrentDomain.BaseDirectory+@"\PosIOFiles\PosIOConfig.ini")) as IPOSDisplay ;
		}
	}

}
