namespace PosIO
{
    /// <summary>
    /// A card reader: GetCardNo(string) takes the card number out of swiped track text, GetCardNo()
    /// reads the card from the reader itself.
    /// </summary>
    public interface ICardReader
    {
        string GetCardNo(string cardNoBeforeFormat);
        string GetCardNo();
        bool IsSucceed { get; }
        string ErrorMessage { get; }
    }
}
