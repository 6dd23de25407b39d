/// <summary>
/// One store product as the store describes it.
/// </summary>
public class IAPProduct
{
	public string m_id;
	public string m_name;
	public string m_description;
	public string m_formattedPrice;
	public string m_currencyCode;
	public double m_currencyAmount;
}
