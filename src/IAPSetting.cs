/**
 * Manage IAP related values simply
 */
public class IAPSetting
{
    /** 
     * server address to check receipts.
	 */
    public const string SERVER_URL = "https://receipt-check.example";
    
    /// <summary>
    /// Sent to the purchase callback for both a failed request and a rejected receipt.
    /// </summary>
    public const string VERIFICATION_ERROR_MSG = "Verification Error, please try again later.";
}
