/*
 * Shows progress toward unlocking the next weapon multiplier, plus two sliding panels and a
 * quick-unlock button. Awake records the multiplier with the highest lock_gold, then refreshView
 * picks the smallest configured multiplier above the player's allowed level and compares its
 * lock_gold with UnLockOfSpendGold. When that cost is reached, the unlock button is enabled and
 * the level is written to WarRateCtrl.nextLv, which WarRateCtrl passes to
 * MonsterCommonModel.unlockWeapon. moveItem slides both panels by dtY with iTween and back again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;

namespace Monster
{
    public class WarRateView : View
    {
        public Text rateNum;
        public GameObject quickUnLockBtn;
        public Text processText;
        public Image processBar;
        public GameObject effect;

        /// <summary>
        /// Local Y of moveBg and moveBg2 at rest; moveItem moves both by dtY and back.
        /// </summary>
        public float orgY1;
        public float orgY2;
        public float dtY;
        public float moveTime;
        public float delay;
        public iTween.EaseType moveType;
        public GameObject moveBg;
        public GameObject moveBg2;
        private bool isOnOrgPos;
        /// <summary>
        /// Blocks new moves while a tween runs; moveCallback sets it back to true.
        /// </summary>
        public bool canMove = false;

        /// <summary>
        /// Highest lock_gold seen and its multiplier ID; maxRate is the upper bound for the
        /// next-level search.
        /// </summary>
        private float maxSpend;
        private float minSpend;
        private int maxRate;
        private int minRate;

        protected override void Awake()
        {
            base.Awake();
            Controller<WarRateCtrl>.Self.addView(this);
            initView();
            initEvent();
            
        }
        void OnDisable()
        {
            iTween.Stop(base.transform.gameObject);
        }
        /// <summary>
        /// Fills the vertical bar up to 174 high, e.g. 30/120 gives 43.5. With a zero target the
        /// bar collapses to height 0 and the text is left unchanged.
        /// </summary>
        public void setTaskProcess(float currentNum, float targetNum)
        {
            if (targetNum.Equals(0f))
            {
                processBar.transform.Get<RectTransform>().sizeDelta = new Vector2(26, 0f);
                return;
            }
            processText.text = (double)currentNum + "/" + (double)targetNum;
            float pro = currentNum / targetNum * 174f;
            processBar.transform.Get<RectTransform>().sizeDelta = new Vector2(26, pro);
        }

        private void initEvent()
        {
            onEvent(E_Cmd.refreshWeapon, refreshView);
            onEvent(LocalCmd.WestPlainSuccess, refreshView);
            onEvent(E_Cmd.refreshSpendCount, refreshView);
        }

        private void initView()
        {
            isOnOrgPos = true;
            canMove = true;
            moveBg.transform.localPosition = new Vector3(moveBg.transform.localPosition.x, orgY1,
                moveBg.transform.localPosition.z);
            moveBg2.transform.localPosition = new Vector3(moveBg2.transform.localPosition.x, orgY2,
                moveBg2.transform.localPosition.z);

            // Scans every multiplier and keeps the one with the largest lock_gold as maxRate.
            for (int i = 0; i < Controller<WeaponRateCtrl>.Self.Items.Count; i++)
            {
                if (maxSpend < Controller<WeaponRateCtrl>.Self.Items[i].lock_gold)
                {
                    maxSpend = Controller<WeaponRateCtrl>.Self.Items[i].lock_gold;
                    maxRate = Controller<WeaponRateCtrl>.Self.Items[i].ID;
                }
                if (minSpend > Controller<WeaponRateCtrl>.Self.Items[i].lock_gold)
                {
                    minSpend = Controller<WeaponRateCtrl>.Self.Items[i].lock_gold;
                    minRate = Controller<WeaponRateCtrl>.Self.Items[i].ID;
                }
            }
            refreshView();
            // If the player's VIP weapon_power is above the allowed level, unlocking is offered at
            // once with that power as the target, replacing the nextLv refreshView just set.
            int i2 = Controller<VipCtrl>.Self.getVipConf(Model<PlayerModel>.Self.Vo.VipLv).weapon_power;
            if (i2 > Model<PlayerModel>.Self.Vo.allow_max_weapon_level)
            {
                effect.SetActive(true);
                quickUnLockBtn.Get<ClickEvent>().enabled = true;
                Controller<WarRateCtrl>.Self.nextLv = i2;
            }
        }

        private void refreshView()
        {
            int rateIndex = Model<PlayerModel>.Self.Vo.allow_max_weapon_level;
            // Levels under 100 are treated as 100 for the search.
            if (rateIndex < 100)
            {
                rateIndex = 100;
            }
            int nextRate = maxRate;
            long unlockNum = Model<UserCommonRcdInfoModel>.Self.Vo.UnLockOfSpendGold;
            // Picks the smallest ID strictly between the current level and maxRate; e.g. current
            // 100, IDs 100, 200, 500, 1000 and maxRate 1000 picks 200. If none lies between,
            // maxRate itself is the target.
            if (rateIndex < maxRate)
            {
                for (int i = 0; i < Controller<WeaponRateCtrl>.Self.Items.Count; i++)
                {
                    if (Controller<WeaponRateCtrl>.Self.Items[i].ID > rateIndex
                        && Controller<WeaponRateCtrl>.Self.Items[i].ID < nextRate)
                    {
                        nextRate = Controller<WeaponRateCtrl>.Self.Items[i].ID;
                    }
                }
                GameConfigGoldWeaponSetting tempConf = GameConfigGoldWeaponSettings.Get(nextRate);
                if (tempConf.lock_gold <= unlockNum)
                {
                    effect.SetActive(true);
                    quickUnLockBtn.Get<ClickEvent>().enabled = true;
                    Controller<WarRateCtrl>.Self.nextLv = nextRate;
                }
                else
                {
                    effect.SetActive(false);
                    quickUnLockBtn.Get<ClickEvent>().enabled = false;
                }
                rateNum.text = nextRate + "倍";
                setTaskProcess(unlockNum, tempConf.lock_gold);
            }
            else
            {
                // At or above maxRate there is nothing left to unlock, so both sliding panels are
                // hidden.
                moveBg.SetActive(false);
                moveBg2.SetActive(false);
            }
        }

        /// <summary>
        /// Toggles between rest Y and rest Y plus dtY. Both panels use the same timing, but only
        /// moveBg's tween calls moveCallback on this object.
        /// </summary>
        public void moveItem()
        {
            if (canMove)
            {
                canMove = false;
                float nextY = orgY1;
                float nextY2 = orgY2;
                if (isOnOrgPos)
                {
                    nextY = orgY1 + dtY;
                    nextY2 = orgY2 + dtY;
                }
                else
                {
                    nextY = orgY1;
                    nextY2 = orgY2;
                }
                iTween.MoveTo(moveBg, iTween.Hash(new object[]
                {
                    "y",
                    nextY,
                    "time",
                    moveTime,
                    "delay",
                    delay,
                    "easeType",
                    moveType,
                    "islocal",
                    true,
                    "oncompletetarget",
                    base.gameObject,
                    "oncomplete",
                    "moveCallback"
                }));
                iTween.MoveTo(moveBg2, iTween.Hash(new object[]
                {
                    "y",
                    nextY2,
                    "time",
                    moveTime,
                    "delay",
                    delay,
                    "easeType",
                    moveType,
                    "islocal",
                    true
                }));
            }
        }

        private void moveCallback()
        {
            isOnOrgPos = !isOnOrgPos;
            // The quick-unlock button is shown only while the panels are at rest.
            quickUnLockBtn.SetActive(isOnOrgPos);
            canMove = true;
        }
    }
}
