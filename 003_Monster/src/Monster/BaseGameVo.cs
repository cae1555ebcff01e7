/*
 * Parses a weight string made of bracketed groups into a BaseGameVoWeight. The first group becomes
 * named item entries, each with two integer keys. Every later group is split into integer rates,
 * which are appended in order and summed into maxReate. The two small classes are plain holders
 * for that parsed data.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using FrameWork;

namespace Monster
{

	public class BaseGameVoWeightItem {
		public string name;
		public int key1;
		public int key2;
	}

	/// <summary>
	/// items and rates are filled independently, one list per kind of group, so their lengths need
	/// not match.
	/// </summary>
	public class BaseGameVoWeight {
		public List<BaseGameVoWeightItem> items = new List<BaseGameVoWeightItem>();
		public List<int> rates = new List<int>();
		/// <summary>
		/// Running total of every value added to rates; with rates 100,200,300 it ends at 600.
		/// </summary>
		public int maxReate = 0;
	}

	public class BaseGameVo : BaseVo
	{

		public BaseGameVo()
		{
			
		}

		// 食物机对应显示的食物（现在对应关系是 id 和 食物机权重表里的权重排序数组里的下标是0，1，2，3，4，5,6...下标对应）
		/* 用 [] 包含起来作为分隔符 每个 [] 一个分隔 一个类似的内容放在一起 
    * 比如
    * 
    * [item,1,2;item,3,4;item,5,6];[100,200,300;500,600,800,900] 
    */
		public static List<BaseGameVoWeight> decodeWeight(string str = "") {
			BaseGameVoWeight newItem = new BaseGameVoWeight();

			// A null or empty argument falls back to the built-in table. Text before its first
			// bracket is not matched by the pattern, so it is ignored.
			if (string.IsNullOrEmpty(str))
				str = "random_weight;[item,1,0;item,2,0;item,3,0;item,4,0;item,5,0;item,6,0;item,8,0;item,10,0;item,12,0;item,15,0;item,20,0];[200000,200000,120000,100000,100000,80000,40000,40000,20000,20000,20000]";

			// The lazy .*? stops at the first closing bracket, so each [...] group is a separate
			// match, and (?s) lets a group span line breaks.
			Regex reg = new Regex(@"(?s)\[.*?\]");

			int count = 0;
			foreach (System.Text.RegularExpressions.Match match in reg.Matches(str)){
				string str_2 = match.Value;
				str_2 = str_2.Replace("[", string.Empty);
				str_2 = str_2.Replace("]", string.Empty);

				// count rises on every match, so only the first group is read as items and all
				// later groups are read as rate lists.
				if(count++ == 0)
				{
					string[] arr = str_2.Split(new []{";"}, StringSplitOptions.None);

					foreach (string s in arr) {
						// Each entry needs at least three comma parts; fewer throws
						// IndexOutOfRangeException, and non-numeric keys make int.Parse throw.
						string[] itemArr = s.Split(new []{","}, StringSplitOptions.None);
						BaseGameVoWeightItem item = new BaseGameVoWeightItem();
						item.name = itemArr[0];
						item.key1 = int.Parse(itemArr[1]);
						item.key2 = int.Parse(itemArr[2]);
						newItem.items.Add(item);
					}
				}else
				{
					string[] arr = str_2.Split(new []{","}, StringSplitOptions.None);
					foreach (string s in arr) {
						newItem.maxReate += int.Parse(s);
						newItem.rates.Add(int.Parse(s));
					}
				}
			}

			return null;
		}

	}

}
