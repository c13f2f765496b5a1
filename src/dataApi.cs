/*
 * init loads the GameData SlicerData asset from Resources for config lookups.
 */
using UnityEngine;

public class dataApi
{
	public SlicerData slicerData;

	public void init()
	{
		slicerData = Resources.Load<SlicerData>("GameData");
	}
}
