/*
 * Manages the player's pets. Owned counts live in the framework's BaseVos and per-config purchase
 * records in petDic. PetsFormatModel holds the placement of pets on nine seats and persists the
 * layout as JSON in player prefs. Purchases check capacity and currency before handing off to
 * MonsterCommonModel, merges go to the server, and seat moves rewrite the stored layout directly.
 * getPetFormatData first reconciles the stored layout against owned counts. Prices grow
 * geometrically with purchase count, using fixed-point string arithmetic.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using System;
namespace Monster {

/// <summary>
/// These are per-pet combat stats built by makePetFightData; hero_power holds the config value
/// divided by 100.
/// </summary>
public class PetFightData {
    public float speed;

    public long petAtk;

    public float hero_power;

    public string bullet_name;
    public string bullet2_name;
}


public class PetModel:Model<PetModel> {
	/// <summary>
	/// Keyed by config id through updatePetData. Its keys drive the level checks and its buy counts
	/// drive prices, separately from the counts in BaseVos.
	/// </summary>
	public Dictionary<int,PetVo> petDic;//已经购买的炮台

	private bool isUnLockNewPet;//是否已经解锁新的炮台
	private PetModel ()
	{
		petDic = new Dictionary<int, PetVo>();
		// The event passes type and pet id as objects, so the object overload converts them before
		// the typed buyPet runs.
		onEvent (E_Cmd.buyPet, new Action<object, object>(buyPet));
	}

	protected override void recvDataSuccess ()
	{
		base.recvDataSuccess ();
        FrameWork.Core.EventManager.dispatchEvent("UPDATE_PET_FIELD_VIEW");

    }

    //获取回收的价格
    public string getSalePetPrice(int pet_id)
    {
        // Half the config price is computed as text with BigInteger division; price "1000" gives
        // "500".
        GameConfigPetSetting conf = GameConfigPetSettings.Get(pet_id);

        return BigInteger.eDivision(conf.price + string.Empty, "2");
    }

    //获取总角色的加成 ---- 用于从客户端算伤害
	public long getAllPetPower()
	{
		// Sums attack times count over entries with a positive count; a pet with attack 30 held
		// three times adds 90.
		long powerAdd = 0;
		foreach (KeyValuePair<int,BaseVo> kv in BaseVos) {
			PetVo vo = kv.Value as PetVo;
            if(vo.count > 0)
            {
                PetFightData data = makePetFightData(int.Parse(vo.pet_id));
                powerAdd += data.petAtk * vo.count;
            }
		}
		return powerAdd;
	}

    public GameConfigPetSetting getAllowMaxPet()
    {
        // Returns the last config in GetAll order whose level is at most the highest owned pet_lvl
        // and is not -1. Returns null when no config qualifies.
        int allowPetLv = getHighestPetLv();
        GameConfigPetSetting lastConf = null;
        foreach (GameConfigPetSetting conf in GameConfigPetSettings.GetAll()) {
            if (conf.level <= allowPetLv && conf.level != -1) {
                lastConf = conf;
            }
        }
        return lastConf;
    }

	

    public int getNextMergerPetId(int pet_id)
    {
        GameConfigPetSetting item = GameConfigPetSettings.Get(pet_id);
        return item.next_id;
    }

    //判断id是否可购买
    public bool isAllowBuyPet(int pet_id) {
        // Buying is allowed when the highest owned pet_lvl reaches the config's pet_lvl, or at any
        // level when the config's diamond is -1.
        int conf_lv = getHighestPetLv();
        GameConfigPetSetting conf = GameConfigPetSettings.Get(pet_id);
        return conf_lv >= conf.pet_lvl || conf.diamond == -1;
    }

    public void updatePetData(PetVo data)
    {
        // Inserts or replaces by conf_id, so repeated updates for one config keep a single entry,
        // then signals the pet shop to refresh.
        if (petDic.ContainsKey(data.conf_id))
        {
            petDic[data.conf_id] = data;
        }
        else
        {
            petDic.Add(data.conf_id, data);
        }
        sendEvent(E_Cmd.refreshPetShop);
    }

    public void salePet(int petid,int seat,Action act = null)
    {
        Model<MonsterCommonModel>.Self.salePet(petid,seat,act);
    }

    public void buyPet(string type,int pet_id,Action act = null)
    {
        // The limit of nine matches the nine seats kept by PetsFormatModel; the count sums every
        // owned entry.
        if(getPetCount() >= 9)//最大容量检查
        {
            UIManager.Self.popTip("炮台数量已满，无法购买");
            return;
        }

        //—— 判断玩家当前是否能购买 等级检查和银币\钻石检查
        string buyType = type;
        // Type "0" pays in soul and "1" in diamonds, and each first checks the scaled price, whose
        // check shows its own tip. Any other type is passed on unchecked.
        if (type == "0")
        {//购买炮台扣除金币时需要判断是否可以购买
            string need = buyPetNeedSoul(pet_id);
            if (!Model<PlayerModel>.Self.isSoulEnough(need))
            {
                return;
            }
        }
        if(type == "1")
        {//购买炮台扣除钻石时需要判断是否可以购买
            string need = buyPetNeedDiamond(pet_id);
            if (!Model<PlayerModel>.Self.isDiamondEnough(int.Parse(need)))
            {
                return;
            }
        }

        string pet = (pet_id + string.Empty);
        // After the purchase callback, a seat-tip refresh is dispatched with the buy action before
        // the caller's action runs.
        Model<MonsterCommonModel>.Self.buyPet(pet_id,buyType,()=> {
            FrameWork.Core.EventManager.dispatchEvent((int)E_Cmd.refreshSeatTip, (int)Functions.ATTACH_ACTION.TYPE_BUY);
            if (act != null) {
                act();
            }
        });
    }

    public void buyPet(object type,object petId)
    {
        // Both arguments go through their string forms; a non-numeric pet id makes int.Parse
        // throw.
        buyPet(type + string.Empty, int.Parse(petId.ToString()));
    }


    public int getHighestPetLv()
    {
        // Scans only config ids present in petDic, so the result is 0 when petDic is empty.
        int lv = 0;
        foreach (int petId in petDic.Keys) {
            GameConfigPetSetting item = GameConfigPetSettings.Get(petId);
            if (item.pet_lvl > lv)
            {
                lv = item.pet_lvl;
            }
        }
        return lv;
    }

    public bool IsUnLockNewPet{
		get{ return isUnLockNewPet; }
	}

    /// <summary>
    /// 合并炮台
    /// </summary>
    /// <param name="pet_id"></param>
    /// <param name="act"></param>
    public void mergerPet(string pet_id, Action act = null, Action beforeAct = null)
    {
        // The unlock flag is decided before the request is sent, by whether the merge result
        // equals the current allowed maximum config. This class only ever sets it to true and
        // never resets it.
        bool isNew = getNextPetId(int.Parse(pet_id)) == getAllowMaxPet().Id;
        sendMsg("Index/Pet/merge", () =>
        {
            if (isNew)
            {
                isUnLockNewPet = isNew;
            }
            if (act != null)
                act();
        },()=> {
            if (beforeAct != null)
                beforeAct();
        }, "pet_id", pet_id);
    }

    /// <summary>
    /// 获取玩家拥有的炮台信息
    /// </summary>
    /// <param name="pet_id"></param>
    /// <returns></returns>
    public PetVo getUserPet(int pet_id)
    {
        // A linear search that matches the pet id as text; returns null when the player holds no
        // such entry.
        foreach(KeyValuePair<int,BaseVo> kv in BaseVos)
        {
            PetVo baseVo = kv.Value as PetVo;
            if(baseVo.pet_id == pet_id + string.Empty)
            {
                return baseVo;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取玩家已拥有的炮台中最高等级
    /// </summary>
    /// <returns></returns>
    public GameConfigPetSetting getUserMaxLevelPetConf()
    {
        // Takes the largest config Id among configs the player holds, running one getUserPet scan
        // per config. Zero means none is held and yields null.
        int maxId = 0;
        foreach (GameConfigPetSetting item in GameConfigPetSettings.GetAll()) {
            PetVo baseVo = getUserPet(item.Id);
            if (baseVo == null)
            {
                continue;
            }

            maxId = maxId < item.Id ? item.Id : maxId;
        }

        if(maxId == 0)
        {
            return null;
        }

        return GameConfigPetSettings.Get(maxId);
    }

    public float getExtFightPowerForHeor()
    {
        float extPower = 0;
        GameConfigPetSetting conf = getUserMaxLevelPetConf();
        if(conf != null)
        {
            // A config hero_power of 150 gives 1.5; with no owned pet the result stays 0.
            extPower = conf.hero_power / 100f;
        }

        return extPower;
    }

	//升级合并操作
	public void mergerSeat (int pet_id, int sourceSeat, int targetSeat)
	{
		// Both seats are cleared before the pet's next_id is written to targetSeat. Merging pet 5
		// from seat 2 onto seat 7 with next_id 6 leaves seat 2 empty and seat 7 holding "6".
		int nextPetId = getNextPetId (pet_id);
		PetsFormatModel.Self.deletePetSeat (sourceSeat);
		PetsFormatModel.Self.deletePetSeat (targetSeat);
		PetsFormatModel.Self.setPetSeat (nextPetId + string.Empty, targetSeat);
	}

    public void moveSeat(int pet_id, int sourceSeat, int targetSeat)
    {
        // targetSeat is written as given, replacing whatever it held.
        PetsFormatModel.Self.deletePetSeat(sourceSeat);
        PetsFormatModel.Self.setPetSeat(pet_id + string.Empty, targetSeat);
    }

    public void swapSeat(int pet_id1, int pet_seat1, int pet_id2, int pet_seat2)
    {
        // Each pet id is written into the other's seat, with one save per seat.
        PetsFormatModel.Self.setPetSeat(pet_id1 + string.Empty, pet_seat2);
        PetsFormatModel.Self.setPetSeat(pet_id2 + string.Empty, pet_seat1);
    }

    public int getNextPetId(int pet_id)
    {
        GameConfigPetSetting item = GameConfigPetSettings.Get(pet_id);
        return item.next_id;
    }

    //生成一条炮台战斗数据
    public PetFightData makePetFightData(int petid)
    {
        GameConfigPetSetting item = GameConfigPetSettings.Get(petid);
        PetFightData data = new PetFightData();
        data.speed = item.speed;
        // pet_atk is text in config and is parsed to long.
        data.petAtk = long.Parse(item.pet_atk);
        data.hero_power = item.hero_power / 100f;
        data.bullet_name = item.pet_bullet;
        data.bullet2_name = item.pet_bullet2;

        return data;
    }

    //拥有的炮台数量
    public int getPetCount()
    {
        // Adds the count of every entry in BaseVos.
        int allCount = 0;
        foreach (KeyValuePair<int, BaseVo> kv in BaseVos)
        {
            allCount += (kv.Value as PetVo).count;
        }
        return allCount;
    }

	/// <summary>
	/// 返回最新信息给前端进行展示 所以需要刷新炮台配置个数 看是删除多余的还是越过没有的 在塞入一个 
	/// </summary>
	/// <returns>The pet format data.</returns>
	public Dictionary<string,string> getPetFormatData()
    {
        //刷新炮位填充信息
        reflushPetToFormat();

        // The reconciliation saves the corrected layout before this read, so the returned map
        // reflects owned counts as far as free seats allow.
        Dictionary<string, string> allInfo1 = PetsFormatModel.Self.getPetFormat();

        return allInfo1;
	}

	private Dictionary<string, int> getTmpPetCountDic() {
		Dictionary<string, int> tmpPetDic = new Dictionary<string, int>();
		foreach (KeyValuePair<int, BaseVo> kv in BaseVos) {
			PetVo vo = kv.Value as PetVo;
			// Keyed by pet_id text; a repeated pet_id keeps the last count seen.
			tmpPetDic[vo.pet_id] = vo.count;
        }
        return tmpPetDic;
	}
    
	/// <summary>
    /// 内部调整 PetsModel 炮位信息 进行动态刷新 
    /// 当PetsModel的炮位信息里的pet在玩家拥有的量中不存在时说明被卖出炮位信息修改
    /// </summary>
    private void reflushPetToFormat()
    {

        // getPetFormat returns a fresh dictionary, so seat deletes during this loop change stored
        // prefs without disturbing the iteration. In the first pass, each occupied seat consumes
        // one from its pet's remaining count, and seats whose pet has none left are cleared.
        // Owning pet "3" twice with it on seats 1, 4 and 5 keeps seats 1 and 4 and clears seat 5.
        Dictionary<string, string> seatPetTypyKeyValue = PetsFormatModel.Self.getPetFormat();
		Dictionary<string,int> tmpPetDic = getTmpPetCountDic ();
		foreach (KeyValuePair<string, string> item in seatPetTypyKeyValue)
        {
			string seat = item.Key;
			string petType = item.Value;
			if (petType != string.Empty) {
				if (tmpPetDic.ContainsKey (petType) && tmpPetDic [petType] != 0) {
					if (--tmpPetDic[item.Value] < 0) {
						PetsFormatModel.Self.deletePetSeat (int.Parse (seat));
					}
				} else {
					//重置
					PetsFormatModel.Self.deletePetSeat (int.Parse (seat));
				}
			}
        }
		// In the second pass, leftover counts are pets without a seat. Each one is placed in the
		// first empty seat found by re-reading the layout, and placement stops when no empty seat
		// is found. Owning pet "3" three times with only seat 1 holding it fills the first two
		// empty seats.
		foreach(KeyValuePair<string,int> kv in tmpPetDic)
		{
			int needUpdateNum = kv.Value;
			string petId = kv.Key;
			while (needUpdateNum > 0) {
                seatPetTypyKeyValue = PetsFormatModel.Self.getPetFormat ();
				int beforeNum = needUpdateNum;
				foreach (KeyValuePair<string,string> item in seatPetTypyKeyValue) {
					if (item.Value == string.Empty) {
						PetsFormatModel.Self.setPetSeat (petId, int.Parse (item.Key));
						needUpdateNum --;
						break;
					}
				}
				if (beforeNum == needUpdateNum) {
					break;
				}

			}
            
        }
    }

    

    /// <summary>
    /// 购买当前炮台需要消耗的金额
    /// </summary>
    /// <returns>The pet need soul.</returns>
    /// <param name="id">Identifier.</param>
    public string buyPetNeedSoul(int id)
    {
        // The price is origin times rate raised to the larger of buy_count and 1, kept as
        // five-decimal fixed-point text. With no petDic entry, the base price is returned
        // unchanged.
        GameConfigPetSetting conf = GameConfigPetSettings.Get(id);
        string origin = conf.price;
        string rate = (conf.rate * 100000) + string.Empty;//5位小数
        string rateAll = rate;
        int petBuyCount = 1;
        if (petDic.ContainsKey(id))
        {
            petBuyCount = petDic[id].buy_count;//购买次数
            for (int i = 1; i < petBuyCount;i++ )
            {
                rateAll = BigInteger.eMultiplication(rateAll, rate);
                rateAll = BigInteger.eDivision(rateAll, "10000");
                // After dividing by 10000 each product has six decimals. A last digit of 5 or more
                // adds one to the fifth decimal, so the following divide by 10 rounds half up.
                // Rate 1.2 is "120000": 120000 × 120000 / 10000 = 1440000, last digit 0, then /10
                // gives 144000, which is 1.44.
                if(int.Parse(rateAll[rateAll.Length - 1] + string.Empty) >= 5)
                {
                    rateAll = BigInteger.eAddition(rateAll, "10");
                }
                rateAll = BigInteger.eDivision(rateAll,"10");//阶乘需要除以10保留5位小数
            }

            // Scaling back, price 1000 at buy_count 2 gives 1000 × 144000 / 100000 = 1440.
            rateAll = BigInteger.eMultiplication(origin, rateAll);
            rateAll = BigInteger.eDivision(rateAll, "100000");
        }
        else
        {
            rateAll = origin;
        }

        return rateAll;
	}

    public string buyPetNeedDiamond(int id)
    {
		GameConfigPetSetting conf = GameConfigPetSettings.Get(id);
        string origin = conf.diamond + string.Empty;

		// Diamond prices use four decimals and no rounding step. Rate2 1.5 is "15000",
		// buy_count_diamond 2 gives 15000 × 15000 / 10000 = 22500, and a base of 100 diamonds
		// becomes 100 × 22500 / 10000 = 225.
		string rate = (conf.rate2 * 10000) + string.Empty;
		string rateAll = rate;
		int petBuyCount = 1;
		if (petDic.ContainsKey(id))
		{
			petBuyCount = petDic[id].buy_count_diamond;//购买次数
			for (int i = 1; i < petBuyCount;i++ )
			{
				rateAll = BigInteger.eMultiplication(rateAll, rate);
				rateAll = BigInteger.eDivision(rateAll, "10000");
			}

			rateAll = BigInteger.eMultiplication(origin, rateAll);
			rateAll = BigInteger.eDivision(rateAll, "10000");

		} else {
			rateAll = origin;
		}

		return rateAll;
	}
}

/// <summary>
/// Keeps the nine-seat layout as a JSON object with keys seat1 to seat9, each holding pet id text
/// or an empty string for a free seat, under one player-prefs key. Every mutator reloads the whole
/// object, changes seats and saves it all back, so no layout is held in memory.
/// </summary>
public class PetsFormatModel : NonModel {
    private string petFromatKey = "PetModel_petFromatKey1";
    public PetsFormatModel() {

    }

    /// <summary>
    /// 清理数据
    /// </summary>
    public void clear()
    {
        // Resets every seat to empty by rewriting the default layout.
        initFormat();
    }
    /// <summary>
    /// 获取全部炮位信息
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, string> getPetFormat()
    {
        // Result keys drop the seat prefix, giving "1" to "9" in the order added.
        Dictionary<string, string> allInfo = new Dictionary<string, string>();
        LitJson.JsonData jdAll = getPetFormatJD();
        for(int i = 1;i <= 9;i++)
        {
            string seatKey = getSeatKey(i);
            allInfo.Add(getSeatKeyToIndex(seatKey), jdAll[seatKey].ToString());
        }
        
        return allInfo;
    }

    //获取编号
    public string getSeatKeyToIndex(string seatKey)
    {
        return seatKey.Replace("seat", string.Empty);
    }
    
	/// <summary>
	/// 获取个玩家存储的炮位阵型
	/// </summary>
	/// <returns>The pet format JD.</returns>
	private LitJson.JsonData getPetFormatJD()
    {
        string petFormatStr = GamePlayerPrefs.GetString(petFromatKey, string.Empty);

        // When no layout is stored yet, nine empty seats are written first and then re-read, so a
        // first read gets all nine keys.
        if(petFormatStr == string.Empty)
        {
            initFormat();

            petFormatStr = GamePlayerPrefs.GetString(petFromatKey, string.Empty);
        }
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(petFormatStr);
        return jd;
	}

    private string getSeatKey(int i)
    {
        return "seat" + i;
    }
    /// <summary>
    /// 只允许对换位置进行切换修改 一个有  一个没有
    /// </summary>
    /// <returns><c>true</c>, if pet seat was updated, <c>false</c> otherwise.</returns>
    /// <param name="pet_id">Pet id.</param>
    /// <param name="beforeSeat">Before seat.</param>
    /// <param name="afterSeat">After seat.</param>
    public bool updatePetSeat(string pet_id,int beforeSeat,int afterSeat)
    {
		LitJson.JsonData jd = getPetFormatJD();
		// The move happens only when beforeSeat holds exactly this pet id and afterSeat is empty;
		// otherwise nothing is saved and false is returned.
		if (jd [getSeatKey (beforeSeat)].ToString () == pet_id && jd [getSeatKey (afterSeat)].ToString () == string.Empty) {
			jd [getSeatKey (beforeSeat)] = string.Empty;
			jd [getSeatKey (afterSeat)] = pet_id;
			saveFormat (jd);
			return true;
		} else {
			return false;
		}
    }

    public void setPetSeat(string pet_id, int seat)
    {
        LitJson.JsonData jd = getPetFormatJD();
        // Overwrites the seat regardless of its content and saves the whole layout.
        jd[getSeatKey(seat)] = pet_id;
        saveFormat(jd);
    }


	public void deletePetSeat (int beforeSeat)
	{
		LitJson.JsonData jd = getPetFormatJD ();
		jd [getSeatKey (beforeSeat)] = string.Empty;
		saveFormat (jd);
	}

	private void saveFormat (LitJson.JsonData jsondata)
	{
		GamePlayerPrefs.SetString (petFromatKey, LitJson.JsonMapper.ToJson (jsondata));
	}

	private void initFormat ()
	{
		LitJson.JsonData jd = new LitJson.JsonData();
		for(int i = 1;i <= 9;i++)
		{
			string seatKey = getSeatKey(i);
            jd[seatKey] = string.Empty;
		}
		saveFormat(jd);
	}

    /// <summary>
    /// An eagerly created shared instance, used by PetModel's seat operations.
    /// </summary>
    public static PetsFormatModel Self = new PetsFormatModel();
}
}
