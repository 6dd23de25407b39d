/**
 * Manage IAP related values simply
 */
public class IAPSetting
{
    /** 
     * server address to check receipts.
	 */
    public static string SERVER_URL { get { return System.Environment.GetEnvironmentVariable("IAP_SERVER_URL") ?? "http://127.0.0.1:8089"; } }
    
    /// <summary>
    /// Sent to the purchase callback for both a failed request and a rejected receipt.
    /// </summary>
    public const string VERIFICATION_ERROR_MSG = "Verification Error, please try again later.";
}
