/*
 * Static helpers for a weighted random index and for money strings scaled to K, M, B or T
 * suffixes.
 */
using UnityEngine;


public class utils  {

	public utils()
	{ 
		
	}
	//概率算法
	public static float Choose(float[] Probs)
	{
        
		float total = 0;

		foreach (float elem in Probs)
		{
			total += elem;
		}

		// Picks a point in the summed weights and walks the slots, subtracting each weight. With
		// {1, 3} and a point of 2, slot 0 fails, the point drops to 1, and slot 1 is returned.
		float randomPoint = Random.value * total;

		for (int i = 0; i < Probs.Length; i++)
		{
			if (randomPoint < Probs[i])
			{
				return i;
			}else
			{
				randomPoint -= Probs[i] ;
			}
		}
		// A point at the very top (Random.value 1) belongs to the last slot that has a chance.
		for (int i = Probs.Length - 1; i > 0; i--)
		{
			if (Probs[i] > 0)
			{
				return i;
			}
		}
		return 0;
	}

	#region 将数字转换格式化字符串
	//将数字转换格式化字符串
	public static string ConverNumberString( float num)
	{
		// Values up to 1000 stay plain, so 1000 gives "$1000.00" and 1500 gives "$1.50K".
		if (num > 1000)
		{
			return "$" + (num * 0.001f).ToString ("f2")+"K";
		}
		else
		{
			return "$" + num.ToString("f2");
		}
	}


	public static string NumberToString(float number)
	{
		float[] nums = BanlanceUnits(number);
		int s = (int)nums[0];
		// A whole scaled value drops its decimals, as 2000 gives "2K". A fraction keeps two places
		// only with a suffix, as 1500 gives "1.50K".
		if (nums[0] - s > 0){
			if (nums[1] > 0)
			{
				return nums[0].ToString("f2") + getDanWei (nums[1]);
			}
			return ((int)nums[0]).ToString() + getDanWei (nums[1]);
		}
		return ((int)nums[0]).ToString() + getDanWei (nums[1]);
	}


	/// <summary>
    /// T B M K 四个必定是1000的关系
    /// </summary>
    /// <param name="units"></param>
    /// <returns></returns>
	public static string getDanWei(float units)
	{
		string res = string.Empty;
		string[] Ma = new string[] { "K", "M", "B","T"};
		// Units from 1 to 4 map to K, M, B or T. Any other count adds no suffix.
		if (units > 0 && units <= Ma.Length)
		{
			res = Ma[(int)units - 1];
		}
		return res;
	}

    public static float[] BanlanceUnits(float number)
	{
		float unit = 0;

		// Divides by 1000 while above 1000, counting steps. 2,500,000 becomes 2.5 with unit 2.
		while(number > 1000.0f)
		{
			number = number / 1000.0f;
			unit++;
		}

		return new float[]{ number, unit};
	}
	#endregion
}
