/*
 * Fills one row of a ranking list from a ChijiRankVo and orders rows by rank. setUI picks one of
 * three models by chijiType, fetches the row data by id, and stores its rankNum in _index.
 * setImage and CompareTo both read that rank, so setUI must run on every row before a list of rows
 * is sorted.
 */
using FrameWork;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class ChijiRankItem : MonoBehaviour, IComparable
    {
        public UnityEngine.UI.Image rankImg;
        public Text rankTxt;
        public Image icon;
        public Image frame;
        public Text nameText;
        public Text signText;
        public Text vipText;
        public Text coinText;
        public GameObject rewardItem;

        /// <summary>
        /// Rank copied from the row data by setUI; CompareTo orders rows by it.
        /// </summary>
        private int _index;

        /// <summary>
        /// chijiType 0 reads ChijiRankModel, 1 reads NormalChijiModel, and any other value reads
        /// SuperRankModel.
        /// </summary>
        public void setUI(int id, int chijiType)
        {
            ChijiRankVo vo;
            if (chijiType == 0)
            {
                vo = Model<ChijiRankModel>.Self.getData(id);
            }
            else if (chijiType == 1)
            {
                vo = Model<NormalChijiModel>.Self.getData(id);
            }
            else
            {
                vo = Model<SuperRankModel>.Self.getData(id);
            }

            id = vo.id;
            _index = vo.rankNum;

            setImage(_index);
            Model<PlayerModel>.Self.getUserIcon(icon, vo.avatar, vo.headUrl);
            Model<PlayerModel>.Self.getUserIconBorder(frame, vo.avatarBorder);
            nameText.text = vo.userName;
            signText.text = vo.dateTime;
            vipText.text = "vip" + vo.vipNum;
            var itemBaseSetting = AppSettings.GameConfigItemBaseSettings.Get(vo.rewardItemId);
            Singleton<GameResManager>.Self.getItemFrameByIndex(GoExtension.Get<Image>(rewardItem), itemBaseSetting.phase);
            Singleton<GameResManager>.Self.getItemByName(GoExtension.Get<Image>(rewardItem.F("icon")), itemBaseSetting.icon);
            // For reward item id 112 the count goes through convertRedPacketNum2RmbNumStr, which
            // takes a number, so the string is run through int.Parse first and throws if it is not
            // a plain int. Other ids keep the string and shorten it.
            if (vo.rewardItemId ==112)
            {
                GoExtension.Get<UnityEngine.UI.Text>(rewardItem.F("num")).text = Functions.convertRedPacketNum2RmbNumStr(int.Parse(vo.rewardItemNum));
            }
            else
            {
                GoExtension.Get<UnityEngine.UI.Text>(rewardItem.F("num")).text = Functions.convertLongStr2ShortStr(vo.rewardItemNum);
            }
            coinText.text = Functions.convertLongStr2ShortStr(vo.maxWInGold);
        }

        private void setImage(int rank)
        {
            // A rank of 3 or less shows a rank image chosen by getRankByIndex and hides the number
            // box. Higher ranks show the number as text.
            if (rank <= 3)
            {
                rankImg.gameObject.SetActive(true);
                rankTxt.transform.parent.gameObject.SetActive(false);
                Singleton<GameResManager>.Self.getRankByIndex(rankImg.Get<UnityEngine.UI.Image>(), rank);
            }
            else
            {
                rankImg.gameObject.SetActive(false);
                rankTxt.transform.parent.gameObject.SetActive(true);
                rankTxt.Get<UnityEngine.UI.Text>().text = rank.ToString();
            }
        }

        /// <summary>
        /// Sorts ascending by rank: for rows ranked 2 and 5, the row ranked 2 gets -1, so it comes
        /// first.
        /// </summary>
        public int CompareTo(object obj)
        {
            ChijiRankItem item = obj as ChijiRankItem;

            if (_index < item._index)
            {
                return -1;
            }

            return 1;

        }
    }
}
