/*
 * Data models for a payment terminal flow. SendRequestTransactionModel carries a purchase request:
 * the terminal, amount, reservation number and identifier, plus a UserNotifiable with an optional
 * footer and print lines for the receipt. PosTransActionData bundles a token with payment and
 * patient fields. TransactionResponseModel wraps a DataTransactionResponseModel with success and
 * error fields. Enums fix the allowed account, alignment, inquiry, transaction and receipt kinds.
 */
namespace SamanKish.Model;

public class SendRequestTransactionModel
{
    /// <summary>
    /// The admissionid argument is stored as ResNum, and AccountType and TransactionType are always
    /// set to Single and Purchase here, so callers must use the setters to change them.
    /// </summary>
    public SendRequestTransactionModel(string terminalId, string amount, string admissionid, string identifier, UserNotifiable usernotifiable)
    {
        TerminalID = terminalId;
        userNotifiable = usernotifiable;
        Amount = amount;
        ResNum = admissionid;
        Identifier = identifier;
        AccountType = AccountType.Single;
        TransactionType = CentralTransactionType.Purchase;
    }

    public string TerminalID { get; set; }
    public string Amount { get; set; }
    public AccountType AccountType { get; set; }
    public string? ResNum { get; set; }
    public string? Identifier { get; set; }
    public UserNotifiable userNotifiable { get; set; }
    public CentralTransactionType TransactionType { get; set; }

}

public class PosTransActionData
{
    public string Token { get; set; }
    public string Identifire { get; set; }
    public string TerminalID { get; set; }
    public string Amount { get; set; }
    public string ResNum { get; set; }
    public string PatientName { get; set; }
    public string NationalCode { get; set; }
}

public class DataTransactionResponseModel
{
    public string Identifier { get; set; }
    public string TerminalID { get; set; }
    public DateTime CreateOn { get; set; }
    public string ResponseCode { get; set; }
    public string ResponseDescription { get; set; }
    public string TraceNumber { get; set; }
    public string ResNum { get; set; }
    public string RRN { get; set; }

    public int State { get; set; }
    public string StateDescription { get; set; }
}

public class TransactionResponseModel
{
    public bool IsSuccess { get; set; }
    public int ErrorCode { get; set; }
    public object ErrorDescription { get; set; }
    /// <summary>
    /// Data is nullable, so callers should check IsSuccess or test for null before reading
    /// transaction fields.
    /// </summary>
    public DataTransactionResponseModel? Data { get; set; }
}

public class UserNotifiable
{
    /// <summary>
    /// Either argument may be null, and the list reference is stored as passed.
    /// </summary>
    public UserNotifiable(string? footerMessage, List<PrintItem>? printItems)
    {
        FooterMessage = footerMessage;
        PrintItems = printItems;
    }

    public string? FooterMessage { get; set; }
    public List<PrintItem>? PrintItems { get; set; }
}

public class PrintItem
{
    /// <summary>
    /// Defaults to null text, right alignment and the customer receipt.
    /// </summary>
    public PrintItem()
    {
        Item = null;
        Value = null;
        Alignment = Alignment.Right;
        ReceiptType = ReceiptType.Customer;
    }
    public PrintItem(string? item, string? value, Alignment alignment, ReceiptType receiptType)
    {
        Item = item;
        Value = value;
        Alignment = alignment;
        ReceiptType = receiptType;
    }

    public string? Item { get; set; }
    public string? Value { get; set; }
    public Alignment Alignment { get; set; }
    public ReceiptType ReceiptType { get; set; }

}

/// <summary>
/// AccountType and AccountType_Purchase declare the same members but are distinct types, so
/// converting between them needs an explicit cast.
/// </summary>
public enum AccountType
{
    Single,
    Share
}

public enum Alignment
{
    Right,
    Left,
    Center
}

public enum AccountType_Purchase
{
    Single,
    Share
}
public enum CentralInqueryType
{
    /// <summary>
    /// شماره شناسایی
    /// </summary>
    Identifier,
    /// <summary>
    /// شماره مرجع
    /// </summary>
    RRN,

}
public enum CentralTransactionType
{
    Purchase,
    Bill,
    PurchaseID
}
public enum ReceiptType
{
    Customer,
    Merchant,
    Both
}
