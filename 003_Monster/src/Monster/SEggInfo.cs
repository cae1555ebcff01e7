/*
 * State for one egg in BreakEggView. init maps an index to an egg type, a starting slot and effect
 * clip names, records the slot's world position in the view's posMap, and freezes the effect on
 * the first frame of its full clip. move2Final moves the egg to another slot's recorded position.
 * showEffect plays the break or full clip, and after the timer showReward restores the idle state,
 * re-enables the view and pops the reward from BreakEggModel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FrameWork;

namespace Monster
{
    [System.Serializable]
    public class SEggInfo
    {
        public Animator anim;
        private Animator effAnim;
        private E_EggPos _curPos;
        private E_EggType _type;
        private BreakEggView _view;

        private string breakName;
        private string fullName;

        public SEggInfo() { }

        public void init(int index, BreakEggView view)
        {
            // Copper starts on the right, silver on the left, and any other type in the center.
            _type = (E_EggType)index;
            if (_type == E_EggType.copper)
            {
                _curPos = E_EggPos.right;
            }
            else if (_type == E_EggType.silver)
            {
                _curPos = E_EggPos.left;
            }
            else
            {
                _curPos = E_EggPos.center;
            }
            _view = view;
            // Every egg must be initialised before any move2Final call, because moves look their
            // target up here.
            _view.posMap.Add(_curPos, anim.transform.position);
            // An index outside 0–2 leaves both clip names null.
            switch (index)
            {
                case 0:
                    breakName = "Fx_ui_ry_zcaidan_gaoji";
                    fullName = "Fx_ui_ry_zcaidan_gaoji_no";
                    break;
                case 1:
                    breakName = "Fx_ui_ry_zcaidan_zhongji";
                    fullName = "Fx_ui_ry_zcaidan_zhongji_no";
                    break;
                case 2:
                    breakName = "Fx_ui_ry_zcaidan_diji";
                    fullName = "Fx_ui_ry_zcaidan_diji_no";
                    break;
            }
            // Play at time 0, then Update(0) applies that pose, then disabling the animator holds
            // the frame still.
            effAnim = anim.transform.Find("eff").Get<Animator>();
            effAnim.enabled = true;
            effAnim.Play(fullName, 0, 0);
            effAnim.Update(0);
            effAnim.enabled = false;
        }

        public E_EggPos CurPos { get { return _curPos; } }

        public void move2Final(E_EggPos finalPos)
        {
            // Moving to the slot the egg is already in does nothing.
            if(_curPos == finalPos) { return; }

            Vector3 v = _view.posMap[finalPos];
            iTween.MoveTo(anim.gameObject, iTween.Hash(
                "position", v,
                "time", _view.moveTime,
                "islocal", false)
                );
            // The slot is updated at once, before the tween finishes.
            _curPos = finalPos;
        }

        public void showEffect(bool isFull)
        {
            // The idle animator is stopped so it does not fight the effect clip.
            anim.enabled = false;
            effAnim.enabled = true;

            if (isFull)
            {
                effAnim.Play(fullName, 0, 0);
            }
            else
            {
                effAnim.Play(breakName, 0, 0);
            }
            
            // showReward runs when this timer of 2 fires.
            Timer.create(showReward, 2);
        }
        private void showReward()
        {
            // The effect returns to the frozen first frame of the full clip, the same state init
            // leaves.
            effAnim.Play(fullName, 0, 0);
            effAnim.Update(0);
            effAnim.enabled = false;
            anim.enabled = true;
            anim.Play("eggIdle");
            _view.eggTip.SetActive(true);
            _view.enableEv(true);

            //奖励浮动文字显示
            Model<BagModel>.Self.clearRewards();
            // Pairs are appended flat as id, count. Two entries give rewards = id1, count1, id2,
            // count2.
            List<long[]> list = Functions.itemStr2IntList(Model<BreakEggModel>.Self.Vo.reward);
            for (int i = 0; i < list.Count; i++)
            {
                Model<BagModel>.Self.rewards.Add(list[i][0]);
                Model<BagModel>.Self.rewards.Add(list[i][1]);
            }
            Model<BagModel>.Self.popReward();
        }
    }
}
