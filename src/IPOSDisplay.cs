namespace PosIO
{
    /// <summary>
    /// A line display; each call returns the device's result code, 0 on success.
    /// </summary>
    public interface IPOSDisplay
    {
        int OpenDivice();
        int CloseDivice();
        int DisplayText(string data);
        int ClearText();
    }
}
