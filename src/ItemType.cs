/// <summary>
/// What the player upgrades. 0-4 are the fruits, in the order of the _FruitConfig rows;
/// fruitBenifit raises the spawn rate; a laser is its LaserUnit uid + 6.
/// </summary>
public enum ItemType
{
	Apple = 0,
	Orange,
	Banana,
	Grape,
	Watermelon,
	fruitBenifit = 5,
	laser = 7,
	laserHorizon = 8,
}
