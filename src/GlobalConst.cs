/*
 * Holds a shared static pool name for other code to read.
 */
using UnityEngine;

public class GlobalConst 
{
	public static string poolName = "Items";
}
