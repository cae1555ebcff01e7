/*
 * Builds the battle lineup on Awake: it hides the four hero seats, the NPC seat and every random
 * seat, loads the NPC prefab at the NPC seat, then loads one hero at its seat for each non-zero
 * formation entry. Prefabs arrive through callbacks, so heroList and npcAi fill in as loads
 * complete and may be incomplete right after Awake. Seats are numbered from 1 in both getSeatObj
 * and makeHero.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using Monster;
using Monster.Core;


public class BattleField : View {


	public GameObject seat1;

	public GameObject seat2;

	public GameObject seat3;

	public GameObject seat4;

	public GameObject seatNpc;

	public List<GameObject> RodomSeatList;

	public List<GameObject> SeatList = new List<GameObject>();


	GameObject batterLand;

	List<HeroAI> heroList = new List<HeroAI> ();


    public HeroAI npcAi;

	/// <summary>
	/// Seat numbers start at 1, so 1 returns seat1 and 0 or anything above 4 throws.
	/// </summary>
	public GameObject getSeatObj(int seatIndex)
	{
		return SeatList [seatIndex - 1];
	}

	/// <summary>
	/// initSeat must run first because it fills SeatList; the NPC load starts before the hero
	/// loads.
	/// </summary>
	void Awake () {
		initSeat ();
		initNpc ();
		initHero ();
	}

	public List<HeroAI> getHeroList()
	{
		return heroList;
	}

	void initSeat()
	{
		seat1.SetActive (false);

		seat2.SetActive (false);
		
		seat3.SetActive (false);
		
		seat4.SetActive (false);

		seatNpc.SetActive (false);


		SeatList.Add (seat1);

		SeatList.Add (seat2);

		SeatList.Add (seat3);

		SeatList.Add (seat4);

		foreach (GameObject v in SeatList) {
			v.gameObject.SetActive (false);
		}

		foreach (GameObject v in RodomSeatList) {
			v.gameObject.SetActive (false);
		}
	}

	void initNpc()
	{

		HeroVo heroVO = Model<HeroModel>.Self.getNpc ();

		Vector3 initPos = seatNpc.transform.position;

		GameResManager.Self.loadNpcFab (heroVO.hero_id, (GameObject gob) => {
			gob.transform.parent = seatNpc.transform.parent;

			HeroAI heroAi =  gob.AddComponent<HeroAI> ();

			heroAi.IsNpc = true;

			heroAi.HeroId  = heroVO.hero_id;

			
			gob.transform.position = new Vector3(initPos.x,initPos.y,initPos.z);;
			
			heroList.Add(heroAi);

            npcAi = heroAi;
		});
	}
	
	/// <summary>
	/// A hero_id of 0 is ignored and a seat outside 1 to 4 leaves the position at the origin; after
	/// loading, skillcdtime is always written, while hp replaces the hero's hp only when it is
	/// non-zero.
	/// </summary>
	public void makeHero(int hero_id, int seat, float hp=0f, float skillcdtime=0f)
	{
		if (hero_id == 0) {
			return;
		}

		HeroVo heroVO = Model<HeroModel>.Self.getHeroData (hero_id);


		Vector3 initPos = new Vector3 ();

		switch (seat) {
		case 1:
			initPos = seat1.transform.position;
			break;
		case 2:
			initPos = seat2.transform.position;
			break;
		case 3:
			initPos = seat3.transform.position;
			break;
		case 4:
			initPos = seat4.transform.position;
			break;
		default:
			break;
		}

		
		
		GameResManager.Self.loadHeroFab (heroVO.hero_id, (GameObject gob) => {
			// Every hero goes under seat1's parent whatever its seat, and a HeroAI already on the
			// prefab is reused rather than added twice.
			gob.transform.parent = this.seat1.transform.parent;

			HeroAI heroAi = gob.GetComponent<HeroAI>();

			if(heroAi == null)
			{
				heroAi = gob.AddComponent<HeroAI> ();
			}

			heroAi.SeatPosition = initPos - Vector3.zero;
			heroAi.HeroId  = heroVO.hero_id;

			heroAi.SeatIndex = seat;

			heroAi.OrginalPosition = initPos;


			heroAi._battleData.skill_cd_time = skillcdtime;


			gob.transform.position = new Vector3(initPos.x,initPos.y,initPos.z);;
            
			heroList.Add(heroAi);

			if(hp!=0)
			{
				heroAi.Hp = hp;
			}
		});
	}

	void initHero()
	{
		Dictionary<int, int> data = Model<HeroFormationModel>.Self.getHeroFormat ();

		// The formation maps seat number to hero id; entries with id 0 are empty seats and are
		// skipped.
		foreach (KeyValuePair<int, int> v in data) {

			HeroVo heroVO = Model<HeroModel>.Self.getHeroData (v.Value);

			if(v.Value == 0)
			{
				continue;
			}

			makeHero (v.Value, v.Key);
		}
	}
}
