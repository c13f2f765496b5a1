using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's tables, loaded from Resources/GameData by dataApi. Every value is kept as text and
/// parsed where it is used.
/// </summary>
public class SlicerData : ScriptableObject
{
	public List<FruitConfig> _FruitConfig;
	public List<LaserConfig> _LaserConfig;
	public List<AddtionConfig> _AddtionConfig;
	public List<ShopConfig> _ShopConfig;
}
