/// <summary>
/// One fruit row, indexed by ItemType; the sixth is fruitBenifit's.
/// </summary>
public class FruitConfig
{
	public string initialValue;
	public string valueGrowth;
	public string initialPrice;
	public string priceCoefficient;
}
