/// <summary>
/// One laser row: row uid-1 for LaserUnit uid.
/// </summary>
public class LaserConfig
{
	public string initialPrice;
	public string priceCoefficient;
	public string unlockLevel;
	public string initialInterval;
	public string intervalCoefficient;
}
