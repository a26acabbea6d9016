/*
 * Holds e-commerce merchant, store, terminal, card identifier and CVV strings, each behind a
 * property whose setter stores a null assignment as an empty string.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class ECOMMInfo
{
    /// <summary>
    /// Fields start as null until their property is set, so a getter read before any assignment
    /// still returns null rather than an empty string.
    /// </summary>
    private string _merchantIdentifier;
    private string _storeId;
    private string _terminalId;
    private string _cardIdentifier;
    private string _cVV;

    public string MerchantIdentifier
    {
        get => _merchantIdentifier;
        set => _merchantIdentifier = value ?? string.Empty;
    }

    public string StoreId
    {
        get => _storeId;
        set => _storeId = value ?? string.Empty;
    }

    public string TerminalId
    {
        get => _terminalId;
        set => _terminalId = value ?? string.Empty;
    }

    public string CardIdentifier
    {
        get => _cardIdentifier;
        set => _cardIdentifier = value ?? string.Empty;
    }

    public string CVV
    {
        get => _cVV;
        set => _cVV = value ?? string.Empty;
    }
}
