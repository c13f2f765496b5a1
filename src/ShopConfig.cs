/// <summary>
/// One shop row: row shopID-1.
/// </summary>
public class ShopConfig
{
	public string consumptionValue;
	public string numericalValue;
	public string extraValue;
}
