/*
 * Plays one lucky tree round at a given chip level. It checks that the player has the tier's
 * goldchip coins, updates the coin display, then requests the result from the server with
 * level_id. Controller<LuckyTreeCtrl> holds the shared isRunning flag and the view. Only a
 * successful reply with an open view continues to showResult; every other path clears isRunning
 * and cancels auto mode when a view exists.
 */
using AppSettings;
using DG.Tweening;
using FrameWork;
using LuaFramework;
using System;
using UnityEngine;

namespace Monster
{
    public class LuckyTreeResultModel : Model<LuckyTreeResultModel>
    {
        private LuckyTreeResultModel()
            : base()
        {
         
        }
        public void getMagicTreeResult(int lv)
        {

            // lv selects the chip config row whose goldchip is the coin price of the round.
            var conf = GameConfigGoodluckDtreeChipSettings.Get(lv);
            // If the coins are short, the request is never sent and the round ends here.
            if (Model<PlayerModel>.Self.isCoinEnough(conf.goldchip, 0, true))
            {
                if (Controller<LuckyTreeCtrl>.Self.View != null)
                {
                    Controller<LuckyTreeCtrl>.Self.MyView.updateCoin(true);
                }
                sendMsg("Index/Treelucky/reward_result", delegate (bool isErr)
                {
                    // With no open view the result cannot be shown, so the round is ended here,
                    // the same as in the error case.
                    if (!isErr)
                    {
                        if (Controller<LuckyTreeCtrl>.Self.View != null)
                        {
                            Controller<LuckyTreeCtrl>.Self.MyView.showResult();
                        }
                        else
                        {
                            Controller<LuckyTreeCtrl>.Self.isRunning = false;
                            if (Controller<LuckyTreeCtrl>.Self.View != null)
                            {
                                Controller<LuckyTreeCtrl>.Self.MyView.cancelAuto();
                            }
                        }
                    }
                    else
                    {
                        Controller<LuckyTreeCtrl>.Self.isRunning = false;
                        if (Controller<LuckyTreeCtrl>.Self.View != null)
                        {
                            Controller<LuckyTreeCtrl>.Self.MyView.cancelAuto();
                        }
                    }
                }, "level_id", lv);
            }
            else
            {
                Controller<LuckyTreeCtrl>.Self.isRunning = false;
                if (Controller<LuckyTreeCtrl>.Self.View != null)
                {
                    Controller<LuckyTreeCtrl>.Self.MyView.cancelAuto();
                }
            }
        }


        /// <summary>
        /// Never null, because an empty result record is created on first access.
        /// </summary>
        public UserMagicTreeResultVo Vo
        {
            get
            {
                if (_firstVo == null)
                {
                    _firstVo = new UserMagicTreeResultVo();
                }
                return _firstVo as UserMagicTreeResultVo;
            }
        }
    }
}
