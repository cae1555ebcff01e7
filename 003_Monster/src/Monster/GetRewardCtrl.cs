/*
 * Backs the reward shop by splitting shop store configs into a red list (flag 1) and a coin list
 * (flag 2). Both are built lazily on first read and then cached. Entries with a lifetime cap are
 * kept only while UserRedPackSwapRecordModel.isAllowSwap returns true for them. currentSelectId is
 * set by GetRewardView before it opens the confirm module, and GetRewardConfirmView reads it.
 * reloadAllItems refilters the same list instances and then asks the registered view to rebuild
 * its cards.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Monster
{
    public class GetRewardCtrl : Controller<GetRewardCtrl>
    {
		private List<AppSettings.GameConfigShopStoreSetting> _redItems;
		private List<AppSettings.GameConfigShopStoreSetting> _coinItems;
		private List<AppSettings.GameConfigShopStoreSetting> _allItems;


		public GetRewardView MyView
        {
            get { return View as GetRewardView; }
        }

		/// <summary>
		/// Holds a shop store config ID; it stays -1 until an entry is chosen.
		/// </summary>
		public int currentSelectId = -1;

        /// <summary>
        /// After the first read the cached list is returned unchanged, even if swap permission
        /// changes, until reloadAllItems refills it.
        /// </summary>
        public List<AppSettings.GameConfigShopStoreSetting> RedItems
        {
            get
            {
				if(_redItems==null){
					_redItems = new List<AppSettings.GameConfigShopStoreSetting>();
					foreach(var item in AppSettings.GameConfigShopStoreSettings.GetAll()){
						if(item.flag==1){
						    // Uncapped entries (life_buying_time 0) are listed unconditionally;
						    // capped ones are listed only while isAllowSwap returns true.
						    if (item.life_buying_time != 0)
						    {
						        if (Model<UserRedPackSwapRecordModel>.Self.Vo.isAllowSwap(item.ID))
						        {
						            _redItems.Add(item);
						        }

						    }
						    else
						    {
						        _redItems.Add(item);
						    }
						}
					}
				}
				return _redItems;
            }
        }

		public List<AppSettings.GameConfigShopStoreSetting> CoinItems{
			get{
				if(_coinItems==null){
					_coinItems = new List<AppSettings.GameConfigShopStoreSetting>();
					foreach(var item in AppSettings.GameConfigShopStoreSettings.GetAll()){
						if(item.flag==2){
                            if (item.life_buying_time != 0)
						    {
						        if (Model<UserRedPackSwapRecordModel>.Self.Vo.isAllowSwap(item.ID))
						        {
						            _coinItems.Add(item);
						        }
						    }
						    else
						    {
						        _coinItems.Add(item);
						    }
						}
					}
				}
				return _coinItems;
			}
		}

	    /// <summary>
	    /// Clears and refills the cached lists in place, so both getters must have run first to
	    /// create them. Here every entry whose flag is not 2 goes to the red list. The view then
	    /// destroys its cards and reloads them from these lists.
	    /// </summary>
	    public void reloadAllItems()
	    {
            _redItems.Clear();
	        _coinItems.Clear();
            foreach (var item in AppSettings.GameConfigShopStoreSettings.GetAll())
            {
                if (item.life_buying_time != 0)
                {
                    if (Model<UserRedPackSwapRecordModel>.Self.Vo.isAllowSwap(item.ID))
                    {
                        if (item.flag == 2)
                        {
                            _coinItems.Add(item);
                        }
                        else
                        {
                            _redItems.Add(item);
                        }
                    }
                }
                else
                {
                    if (item.flag == 2)
                    {
                        _coinItems.Add(item);
                    }
                    else
                    {
                        _redItems.Add(item);
                    }
                }
            }

	        MyView.reloadView();
	    }

	    /// <summary>
	    /// Unfiltered, cached copy of every shop store config.
	    /// </summary>
	    public List<AppSettings.GameConfigShopStoreSetting> AllItems
	    {
	        get
	        {
	            if (_allItems == null)
	            {
	                _allItems = new List<AppSettings.GameConfigShopStoreSetting>();
	                foreach (var item in AppSettings.GameConfigShopStoreSettings.GetAll())
	                {
	                    _allItems.Add(item);
	                }
	            }
	            return _allItems;
	        }
	    }
    }
}
