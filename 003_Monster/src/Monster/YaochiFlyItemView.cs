/*
 * Displays one item that flies out of the draw machine. Each property setter stores its value and,
 * when the matching UI element is assigned, updates that element at once. isGray is read only
 * inside the ItemId and ItemCount setters, so it must be set before those values are assigned.
 */
using UnityEngine.UI;
using FrameWork;
/// <summary>
/// 摇奖机飞出来的按钮
/// </summary>
namespace Monster
{
	public class YaochiFlyItemView : View
	{
        /// <summary>
        /// Setting this later does not restyle the image or count that are already shown; they only
        /// change when ItemId or ItemCount is assigned again.
        /// </summary>
        public bool isGray;

		public UnityEngine.UI.Image img;

		public UnityEngine.UI.Text num;

        public UnityEngine.UI.Text goldNum;

        private int _itemId;

        private int _itemCount;

        private long _getGold;

        public int ItemId
		{
			get
			{
				return _itemId;
			}
			set
			{
                _itemId = value;
                // Maps an id onto image slots 1–6, with a remainder of 0 becoming 6. For example,
                // 7 gives 1 and 12 gives 6.
                int slot = _itemId % 6;
                if (slot == 0)
                {
                    slot = 6;
                }
                // Unity's implicit bool is false for an unassigned or destroyed Image, so the
                // setter works on prefabs without that element.
                if (img)
                {
                    string imgName = slot.ToString();
                    if(isGray)
                    {
                        imgName += "_gray";
                    }
                    // The image name is the slot number, plus "_gray" when greyed out, so slot 3
                    // greyed out loads "3_gray".
                    Singleton<GameResManager>.Self.getYaochiItemByIndex(img, imgName);
                }
			}
		}

		public int ItemCount
		{
			get
			{
				return _itemCount;
			}
			set
			{
				_itemCount = value;
                if (num)
                {
                    string color = string.Empty;
                    UnityEngine.Color outlineColor = new UnityEngine.Color();
                    if (isGray)
                    {
                        color = "<color=#A9A9A9>";
                        outlineColor = UnityEngine.Color.black;
                    }
                    else
                    {
                        color = "<color=#ffde00>";
                        outlineColor = new UnityEngine.Color(0.5372f, 0, 0, 1);
                    }
                    // Rich-text count. For example, 3 shows as "<color=#ffde00>x3</color>", or in
                    // grey (#A9A9A9) when isGray is set.
                    num.text = color + "x" + _itemCount  + "</color>";
                }
			}
		}

		public long GetGold
		{
			get
			{
				return _getGold;
			}
			set
			{
				_getGold = value;
                if (goldNum)
                {
                    // Gold is shown in full, with no short-number formatting.
                    goldNum.text = _getGold.ToString();
                }
			}
		}

		protected override void Awake()
		{
			base.Awake();

			initView();

			initEvent();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

		}

		private void initEvent()
		{
		}

		private void initView()
		{
		}
	}
}
