/*
 * Static helpers for degree-based angle and offset geometry, screen conversion for a CanvasScaler
 * layout, shortening numbers into strings with Chinese units, cropping textures, random grid
 * layout and parsing item strings. The public angle methods share two private Atan2 routines, and
 * the offset methods share mathTraingleForSideGap.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Monster {
	public class Functions  {
		public enum ATTACH_ACTION { TYPE_BUY }

		//时间字符串转换
		//@parame datetimestr 时间数字字符串
		//@parame format 时间字符串格式
		public static string strToDateFormat(string datetimestr,string format) {

			// Convert.ToDateTime parses with the current culture and throws FormatException on
			// text it can't read.
			return System.Convert.ToDateTime (datetimestr).ToString (format);
		}

		//世界坐标转换到屏幕坐标
		public static Vector2 WordToScenePoint(Vector3 wordPosition,CanvasScaler scaler) {
			CanvasScaler cs = scaler;

			float rateWidth = cs.referenceResolution.x;
			float rateHeight = cs.referenceResolution.y;


			float rate = 0;

			//注意, 如果不是2:3比例, 计算公式就要改
			rate = (Screen.width / cs.referenceResolution.x) * (1f - cs.matchWidthOrHeight) + (Screen.height / cs.referenceResolution.y) * cs.matchWidthOrHeight;

			Vector2 screenPoint = Camera.main.WorldToScreenPoint (wordPosition);
			return new Vector2(screenPoint.x / rate, screenPoint.y / rate);
		}

		public static string getColorText(string color,string text) {
			// color is a hex string without '#' and the result is Unity rich text; ("ff0000",
			// "hi") wraps "hi" in a red color tag.
			string rs = "<color=\"#"+color+"\">"+text+"</color>";
			return rs;
		}
		//获取两点直线角度（unity3d类型）
		//Vector3 startPoint 起点
		//Vector3 targetPoint 终点
		//bool isZ 所求角度是否带z轴计算，true不带z轴Z引用，否：带上z轴，按2d引用y
		//return float(两点之间的角度，角度已修正上下左右四个差值)
		public static float mathTriangle(Vector3 startPoint, Vector3 targetPoint, bool isZ = true) {
			// isZ measures in the x-z plane; otherwise the x-y plane is used.
			if (isZ) {
				Vector2 o1 = new Vector2 (startPoint.x, startPoint.z);
				Vector2 o2 = new Vector2 (targetPoint.x, targetPoint.z);
				return _mathTriangle(o1, o2);
			} else {
				Vector2 o1 = new Vector2 (startPoint.x, startPoint.y);
				Vector2 o2 = new Vector2 (targetPoint.x, targetPoint.y);
				return _mathTriangle(o1, o2);
			}

		}
		private static float _mathTriangleNormal(Vector2 startPoint, Vector2 targetPoint) {
			// Same as _mathTriangle except that x is not flipped: a target to the right gives 0
			// and a target straight up (+y) gives -270.
			float cx = targetPoint.x - startPoint.x;
			float cy = -(targetPoint.y - startPoint.y);
			float angle = Mathf.Atan2(cy,cx);
			angle = 360 * (angle / (Mathf.PI * 2));
			if (angle < 0) angle = 180 + (180 + angle);
			return -(float)System.Math.Round(angle, 5);
		}
		private static float _mathTriangle(Vector2 startPoint, Vector2 targetPoint) {
			// Both deltas are flipped before Atan2, the angle is mapped into [0, 360) and then
			// negated, so results lie in (-360, 0]. A target to the left gives 0, one to the right
			// gives -180 and one above gives -270.
			float cx = -(targetPoint.x - startPoint.x);
			float cy = -(targetPoint.y - startPoint.y);
			float angle = Mathf.Atan2(cy,cx);
			angle = 360 * (angle / (Mathf.PI * 2));
			if (angle < 0) angle = 180 + (180 + angle);
			return -(float)System.Math.Round(angle, 5);
		}



		// 不区分ulong, uint, ushort, long, int, float, double
		// .net 4.0 的 Math.Round 有bug， 请用这两个函数
		public static long MathRound(long val)
		{
			// Rounds halves toward positive infinity, so 2.5 becomes 3 and -2.5 becomes -2.
			return (long)Math.Floor(val + 0.5);
		}

		public static long MathRound(float val)
		{
			return (long)Math.Floor(val + 0.5);
		}

		public static long MathRound(double val)
		{
			return (long)Math.Floor(val + 0.5);
		}


		//获取两点直线角度（binary类型）
		//@parame startPoint 起点
		//@parame targetPoint 终点
		//@return 得到两点的角度，角度已修正上下左右四个差值
		public static float mathTriangle(Vector2 startPoint, Vector2 targetPoint) {
			return _mathTriangle(startPoint, targetPoint);
		}

		public static float mathTriangleNormal(Vector2 startPoint, Vector2 targetPoint) {
			return _mathTriangleNormal(startPoint, targetPoint);
		}
		//生成新uuid
		public static string createUUid() {
			// Guid.ToString gives the 36-character hyphenated form.
			return System.Guid.NewGuid().ToString();
		}

		//val2是否大于val1
		public static float getCompareVal(float val1, float val2, bool getMax = false) {
			// Returns the larger value (getMax) or the smaller one, not a comparison result; on a
			// tie val2 is returned.
			if (getMax) {
				return val1 > val2 ? val1 : val2;//大于
			} else {
				return val1 < val2 ? val1 : val2;//小鱼
			}
		}

		public static void copyToPhone(string text)
		{
			// Works only on an Android player, and the current activity must expose a
			// CopyTextToClipboard method that takes one string.
			AndroidJavaClass cls2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jobj2 = cls2.GetStatic<AndroidJavaObject>("currentActivity");

			jobj2.Call("CopyTextToClipboard" , text);
		}
		//计算坐标差值索引
		//@parame Vector3 origin初始化 默认3d坐标
		//@parame float angle角度
		//@parame float length差值长度
		//@parame int zIndex z轴引用分类2d/3d
		//@return 计算后的最终坐标
		public static Vector3 mathDirectForAngle (Vector3 origin, float angle, float length = 1, int zIndex = 2) {
			Vector2 angleV2 = Vector2.zero;
			// Normalises the angle into [0, 360), so -90 becomes 270.
			angle = (angle % 360f + 360f) % 360f;
			// Exact right angles use fixed offsets that match mathTraingleForSideGap's (-cos, sin)
			// convention without floating-point residue: 0 points to -x and 90 points to +y.
			if (angle % 90 == 0) {
				switch ((int)angle) {
				case 0:
					angleV2 = new Vector2(- length, 0);
					break;
				case 90:
					angleV2 = new Vector2( 0, length);
					break;
				case 180:
					angleV2 = new Vector2( length, 0);
					break;
				case 270:
					angleV2 = new Vector2(0, - length);
					break;
				}
			} else {
				angleV2 = mathTraingleForSideGap (length, angle);
			}
			Vector3 pos;
			// zIndex 2 applies the offset in the x-y plane; any other value puts the second
			// component on z and leaves y unchanged.
			if (zIndex == 2) {
				pos = new Vector3(origin.x + angleV2.x, origin.y + angleV2.y, origin.z);
			} else {
				pos = new Vector3(origin.x + angleV2.x, origin.y, angleV2.y + origin.z);
			}
			return pos;

		}
		//计算x, y角度偏移量
		//@parame float x原始x坐标
		//@parame float y原始y坐标
		//@parame float angle角度
		//@parame float length差值长度
		//@return 最终坐标索引
		public static Vector2 mathAngleToPosition(float x, float y, int angle, float length = 1) {
			Vector2 angleV2 = mathTraingleForSideGap (length, angle);
			return new Vector2 (x + angleV2.x, y + angleV2.y);
		}

		//求指定圆周中给定角度的坐标位置
		public static  Vector2 mathCircumferencePosition(Vector2 pos,float angle, float r)
		{
			// Uses the standard convention, unlike mathTraingleForSideGap: angle 0 lies at +x, so
			// pos (0, 0), angle 90 and r 2 give (0, 2).
			double x = r * Math.Cos(angle * Math.PI / 180);
			double y = r * Math.Sin(angle * Math.PI / 180);
			return new Vector2((float)x + pos.x, (float)y + pos.y);
		}

		//$求直角三角形坐标差值
		//@parame float hyp_length斜边长度
		//@parame float angle角度
		//@return　指定角度的三角形坐标差值
		public static Vector2 mathTraingleForSideGap(float hyp_length, float angle) {
			float angleAc = angle * Mathf.PI / 180;
			float py_length = Mathf.Sin (angleAc) * hyp_length;
			// Cosine is negated, so angle 0 points along -x; hypotenuse 2 at 60° gives about (-1,
			// 1.732).
			float px_length = -Mathf.Cos (angleAc)*hyp_length;

			return new Vector2 (px_length, py_length);
		}

		//已知三角形的斜边和一个边，求另一个边的长度
		//@parame  float hyp_length斜边长度
		//@parame  float px_length坐标点
		//@return 三角形的另一边长度
		public static float mathPositionWithHypotenuse(float hyp_length, float px_length) {

			// Needs |px_length| ≤ hyp_length, otherwise Mathf.Sqrt gets a negative and returns
			// NaN; inputs 5 and 3 give 4.
			return Mathf.Sqrt (hyp_length*hyp_length - px_length*px_length);
		}

		//求两点x, y轴上的距离和值
		//@parame Vector3 sp开始位置3d坐标
		//@parame Vector3 ep结束位置3d坐标
		//@parame bool(false or true) is2dZ true则2d引用z轴， false则3d引用y轴
		//@return 两点之间xy轴的距离和差值总
		public static float mathTriDistance (Vector3 sp, Vector3 ep,bool is2dZ = true) {
			float x = sp.x - ep.x;
			// With is2dZ true the distance is taken in the x-z plane, so (0,9,0) to (3,1,4) gives
			// 5.
			float y = is2dZ ? sp.z - ep.z : sp.y - ep.y;
			return Mathf.Sqrt(x * x + y * y);
		}


		//分割png图片，并且去掉透明像素
		public static Texture2D splitePngEliminateTransParent(string inPath,int ingronPx,int ingronPy)
		{
			// Resources.Load returns null for a missing path, and GetPixel needs a texture
			// imported as readable.
			Texture2D inTexture2D = Resources.Load<Texture2D>(inPath);
			var nouseColor  = inTexture2D.GetPixel(ingronPx,ingronPy);

			int xmin = inTexture2D.width;
			int xmax = 0;
			int ymin = inTexture2D.height;
			int ymax = 0;

			for(int j = 0;j < inTexture2D.height;j++)
			{
				for(int i = 0;i < inTexture2D.width;i++)
				{
					Color tmpColor = inTexture2D.GetPixel(i, j);
					// The bounding box grows over every pixel whose RGB differs from the
					// background sampled at (ingronPx, ingronPy); alpha is ignored here.
					if(nouseColor.r != tmpColor.r || nouseColor.g != tmpColor.g || nouseColor.b != tmpColor.b)
					{
						xmin = xmin >i ? i:xmin;
						ymin = ymin >j ? j:ymin;
						xmax = xmax <i ? i:xmax;
						ymax = ymax <j ? j:ymax;
					}
				}
			}

			// Spans are inclusive, so xmin 2 and xmax 5 give 4 columns.
			int desWidth = xmax - xmin + 1;
			int desHeigit = ymax - ymin + 1;

			Texture2D desTexture = new Texture2D (desWidth, desHeigit);

			var useColor = Color.clear;
			useColor.a = 0;

			for(int i = xmin;i <= xmax;i++)
			{
				// Inside the box, pixels that equal the background as a Color, alpha included,
				// become transparent and all others are copied. A pixel with the background's RGB
				// but a different alpha keeps its color.
				for(int j = ymin;j <= ymax;j++)
					if(nouseColor == inTexture2D.GetPixel(i, j))
					{
						desTexture.SetPixel(i-xmin, j-ymin, useColor);
					}
					else
					{
						desTexture.SetPixel(i-xmin, j-ymin, inTexture2D.GetPixel(i, j));
					}

			}

			// Apply uploads the SetPixel changes so the texture can be drawn.
			desTexture.Apply ();
			return desTexture;
		}

		//保存png图片为文件
		public static void savePng(Texture2D  tex,string path)
		{
			var bytes = tex.EncodeToPNG();
			// WriteAllBytes overwrites any existing file at path.
			System.IO.File.WriteAllBytes (path, bytes);
		}

		//大数数值简化，带单位：万亿 亿亿 亿万亿 ...
		//id == 102 金币
		public static string convertBigIntShortFormat (string bignum)
		{
			// Only the part before the first '.' is used.
			bignum = bignum.Split(new char[]{'.'})[0];

			int index = bignum.Length;

			// There is one unit per extra 4-digit group; the 15 entries cover inputs of up to 64
			// digits.
			List<string> unitsConf = new List<string>();
			unitsConf.Add ("万");
			unitsConf.Add ("亿");
			unitsConf.Add ("万亿");
			unitsConf.Add ("亿亿");
			unitsConf.Add ("亿万亿");
			unitsConf.Add ("e");
			unitsConf.Add ("f");
			unitsConf.Add ("g");
			unitsConf.Add ("h");
			unitsConf.Add ("i");
			unitsConf.Add ("j");
			unitsConf.Add ("k");
			unitsConf.Add ("l");
			unitsConf.Add ("m");
			unitsConf.Add ("n");
			// c counts the 4-digit groups after the leading one, ceil(length / 4) - 1, so 9 digits
			// give 2.
			int c = (index/4 + (index%4 > 0 ? 1 : 0)) - 1;//索引从0开始

			// Inputs of four digits or fewer come back unchanged.
			if (c - 1 < 0) {
				return bignum;
			}
			string rs = "";

			// The leading group holds length % 4 digits, or 4 when that is zero. A group of one or
			// two digits gets truncated decimals up to three significant digits, so "123456789"
			// becomes "1.23亿" and "1234567" becomes "123万".
			rs = bignum.Substring (0, index%4 == 0 ? 4 : index%4);

			if (rs.Length <= 2) {
				rs = rs + "."+ bignum.Substring(rs.Length, 3-rs.Length);
			}
			return rs + unitsConf [c - 1];
		}

		//数值转亿数值
		public static string convertResNum2Str(long numLong, int maxLength = 7) {

			string rs_num = string.Empty;

			if (numLong >= 100000000) {
				// Values from one hundred million upward are divided as a float and the text is
				// cut to maxLength characters without rounding, so 250000000 gives "2.5亿". Smaller
				// values return plain digits.
				rs_num = (numLong / 100000000f).ToString ();

				if (rs_num.Length > maxLength) {
					rs_num = rs_num.Substring (0, maxLength);//亿单位 */保留4个（余下为-1）， 个数单位 */保留5个
				}
				return rs_num + "亿";
			}
			return numLong.ToString ();
		}

		//数值简化为带单位的字符串，并且换行到指定最大长度
		public static string convertLongNum2ShortStr(long numLong, int maxLength = 5) {
			// maxLength is never allowed below 5.
			if (maxLength < 5) {
				maxLength = 5;
			}
			string rs_num = string.Empty;

			if (numLong >= 100000000) {
				rs_num = (numLong / 100000000f).ToString ();

				if (rs_num.Length > maxLength) {
					rs_num = rs_num.Substring (0, maxLength);//亿单位 */保留4个（余下为-1）， 个数单位 */保留5个
				}
				return rs_num + "亿";
			} else if (numLong >= 10000) {
				rs_num = (numLong / 10000f).ToString ();

				if (rs_num.Length > maxLength) {
					rs_num = rs_num.Substring (0, maxLength);//万单位 */保留4个（余下为0）， 个数单位 */保留5个
				}

				return rs_num + "万";
			}

			return numLong.ToString ();
		}

		//修改获取数值简化字符串(原来方法是根据万和亿，现在根据服务器处理方式把方法分开处理)
		//@parame id物品id
		//@parame num物品数值
		//@return 内置简化字符串
		public static string getUnit(int id, long num) {
			// Id 102 uses the longer unit table, id 112 the divide-by-100 count, and any other id
			// the four-unit table.
			if (id == 102) {
				return convertBigIntShortFormat(num.ToString());
			} else if (id == 112) {
				return convertRedPacketNum2RmbNumStr (num);
			}
			return convertLongStr2ShortStr (num.ToString ());
		}

		//graynum大数数值简化，带单位：万亿 亿亿 ...
		public static string convertLongStr2ShortStr (string bignum) {

			bignum = bignum.Split(new char[]{'.'})[0];

			int index = bignum.Length;//位数 16---16  17---17 18---18 19---16 20---17 21---18 22: 16 23:17 24:18

			List<string> unitsConf = new List<string>();
			unitsConf.Add ("万");
			unitsConf.Add ("亿");
			unitsConf.Add ("万亿");
			unitsConf.Add ("亿亿");
			// Uses the same grouping as convertBigIntShortFormat with only four units, which
			// covers up to 20 digits, enough for any long.
			int c = (index/4 + (index%4 > 0 ? 1 : 0)) - 1;//索引从0开始

			if (c - 1 < 0) {
				return bignum;
			}
			string rs = "";

			rs = bignum.Substring (0, index%4 == 0 ? 4 : index%4);

			if (rs.Length <= 2) {
				rs = rs + "."+ bignum.Substring(rs.Length, 3-rs.Length);
			}
			return rs + unitsConf [c - 1];
		}

		//演示红包换算为张数
		public static string convertRedPacketNum2RmbNumStr(long redPacketNum) {
			// Divides by 100 as a float, so 250 gives "2.5张".
			return  redPacketNum/100f + "张";
		}

		//时间转换为天数
		public static int time2Day(long time) {
			System.DateTime dt = FrameWork.Utils.getDateTime (time * 1000);
			int hour = dt.Hour;
			// Counts the whole 86400-second days in time, then adds one when the hour of the
			// DateTime that FrameWork.Utils.getDateTime builds from the milliseconds is before 8.
			int d = (int)Math.Floor((double)(time / 86400f));
			if (hour < 8) {
				d += 1;
			}
			return d;
		}

		//随机排序1，2，3 --- 3，2，1
		public static List<T> RandomSortList<T>(List<T> ListT)
		{
			System.Random random = new System.Random();
			List<T> newList = new List<T>();
			// Each item is inserted at a random index from 0 to the current count, building a
			// shuffled copy; the input list is left unchanged.
			foreach (T item in ListT)
				newList.Insert(random.Next(newList.Count+1), item);
			return newList;
		}

		public static int random(int sval, int eval) {
			
			// Range(int, int) excludes its maximum, so the increment makes eval inclusive:
			// random(0, 100) returns 0 to 100.
			eval += 1;
			
			return UnityEngine.Random.Range(sval, eval);
		}
			
		public static List<Vector2> randRowColPosition(Vector2 currentCenterPos, int row, int col, float rowRate, float colRate, Vector2 baseSize, float gap = 4, float px = 0, float py = 0) {

			int r = 0;
			int c = 0;

			// Rates are capped at 1 and turned into percentages. A row or cell is kept when a draw
			// from 0..100 is at most that value, so rate 1 always keeps it and rate 0 still keeps
			// it one time in 101.
			colRate = colRate > 1 ? 1 : colRate;
			rowRate = rowRate > 1 ? 1 : rowRate;
			rowRate *= 100;
			colRate *= 100;


			List<Vector2> posList = new List<Vector2> ();

			float allWidth = col * baseSize.x + (col-1) * gap;
			float allHeight = row * baseSize.y + (row - 1) * gap;

			// Columns are centred on currentCenterPos.x plus px: 3 columns of width 10 with gap 4
			// start at centre - 14, giving centres at -14, 0 and +14. Rows start half a cell above
			// centre.y + py and move up in +y.
			float beginX = currentCenterPos.x - allWidth/2 + px + baseSize.x/2;
			float beginY = currentCenterPos.y + py + baseSize.y/2;

			for (r = 0; r < row; r++) {

				if (random (0, 100) > rowRate) {
					continue;
				}
				for (c = 0; c < col; c++) {

					if (random (0, 100) > colRate) {
						continue;
					}
					Vector2 tmpSp = new Vector2(beginX + c * baseSize.x + c * gap,
						beginY + r * baseSize.y + r*gap);
					posList.Add (tmpSp);
					
				}
			}
			return posList;
		}


		public static List<long[]> itemStr2IntList(string str) {
			// str must be non-empty. One trailing ';' is dropped, then each ';'-separated entry
			// yields fields 1 and 2 as {type, num} and field 0 is ignored, so "1,3,50;1,7,2;"
			// gives [3,50] and [7,2]. long.Parse throws on a bad field.
			str = str [str.Length - 1] == ';' ? str.Substring (0, str.Length - 1) : str;

			List<long[]> rs = new List<long[]> ();

			string[] arr1 = str.Split (";" [0]);

			for (int i = 0; i < arr1.Length; i++) {

				string[] arrInfo = arr1[i].Split(","[0]);

				long type = long.Parse(arrInfo [1]);
				long num = long.Parse (arrInfo[2]);
				long[] arr2 = new long[]{
					 type,
					 num
				};

				rs.Add (arr2);
			}
			return rs;
		}
	}
}
