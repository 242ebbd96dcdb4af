namespace PosIO
{
    /// <summary>
    /// A customer display: Init shows Amount, Pay shows PayAmount and then GiveChange.
    /// </summary>
    public interface IShow
    {
        string CommPort { get; set; }
        string PayAmount { get; set; }
        string Amount { get; set; }
        string GiveChange { get; set; }
        void Pay();
        void Init();
        void Close();
    }
}
