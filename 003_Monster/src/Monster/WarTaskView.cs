/*
 * Shows a battle task panel with reward, description and a horizontal progress bar, and slides
 * itself between two X positions. WarTaskCtrl holds the view, and callers set texts and progress
 * through the public setters. moveItem starts an iTween move to targetX or back to orgX, and
 * ignores further calls until moveCallback runs at the end of the tween.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class WarTaskView : View
    {
        public Text rewardNum;
        public Text taskDesc;
        public Text processText;
        public Image processBar;
        public float orgX;
        public float targetX;
        public float moveTime;
        public float delay;
        public iTween.EaseType moveType;
        private bool isOnOrgPos;
        private bool canMove = false;

        protected override void Awake()
        {
            base.Awake();
            Controller<WarTaskCtrl>.Self.addView(this);
            initView();
           
        }
        void OnDisable()
        {
            iTween.Stop(base.transform.gameObject);
        }
        /// <summary>
        /// Bar width is current/target scaled to 190, e.g. 3/10 gives 57.
        /// </summary>
        public void setTaskProcess(int currentNum,int targetNum)
        {
            processText.text = currentNum + "/" + targetNum;
            processBar.Get<RectTransform>().sizeDelta = new Vector2((float)currentNum / (float)targetNum * 190, 24);
        }

        public void setRewardNum(int reward)
        {
            // The reward number is formatted by the shared red-packet converter.
            rewardNum.text = Functions.convertRedPacketNum2RmbNumStr(reward);
        }

        public void setTaskDesc(string desc)
        {
            taskDesc.text = desc;
        }
        
        private void initView()
        {
            isOnOrgPos = true;
            canMove = true;
            // The panel always starts at orgX, matching isOnOrgPos being true.
            gameObject.transform.localPosition = new Vector3(orgX,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
        }

        public void moveItem()
        {
           if(canMove)
            {
                canMove = false;
                float nextX = orgX;                
                if (isOnOrgPos)
                {
                    nextX = targetX;
                }
                else
                {
                    nextX = orgX;
                }
                // No oncomplete target is given, so iTween calls moveCallback on the tweened
                // object, which is this view's own GameObject.
                iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
                {
    "x",
    nextX,
    "time",
    moveTime,
    "delay",
    delay,
    "easeType",
    moveType,
    "islocal",
    true,
    "oncomplete",
    "moveCallback"
                }));
             }
        }

        private void moveCallback()
        {
            isOnOrgPos = !isOnOrgPos;
            canMove = true;
        }
    }
}
