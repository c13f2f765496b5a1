/// <summary>
/// One booster row: row BoosterID-1.
/// </summary>
public class AddtionConfig
{
	public string numericalValue;
	public string consumptionValue;
}
