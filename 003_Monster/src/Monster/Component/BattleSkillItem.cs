/*
 * Drives one hero's skill slot in the battle UI: the hero icon, a cooldown fill with seconds text,
 * and an HP fill. When the cooldown reaches zero it loads a glow effect once and reuses it
 * afterwards. A hero-death event fills the cooldown overlay and hides the glow.
 */
using FrameWork;
using FrameWork.Core;
using Monster.Component;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster.Component
{
	/// <summary>
	/// 战斗技能的Item
	/// </summary>
	public class BattleSkillItem : MonoBehaviour
	{
		private const Int32 HeroDieEvent = GameEvent.HERO_DIE;

		public Image cdProcess;
		public Text cdText;  //文本信息
		public Image icon; //图标
		public Image hpProcess;//HP 
		public GameObject openHero; //开启英雄装备界面
		private GameObject _lightEffect; //英雄头像闪光
		private bool _loadEffect = false; //正在加载

		private Int32 _skillHeroId; //显示的英雄 
		private Int32 cDProcess;

		void Awake()
		{
			// -1 means no hero is shown, so the first changeIcon call with a real id loads an
			// icon.
			_skillHeroId = -1;
			openHero.SetActive(true);

			EventManager.addAction(HeroDieEvent, heroDie);
		}

		void OnDestroy()
		{
			if (_lightEffect != null)
			{
				GameObject.Destroy(_lightEffect);
			}

			EventManager.removeAction(HeroDieEvent, heroDie);
		}

		public void changeIcon(Int32 hero_id)
		{
			openHero.SetActive(false);
			icon.gameObject.SetActive(true);
			// Visibility is reset on every call, but the icon sprite is reloaded only when the
			// hero id changes.
			if (_skillHeroId == hero_id)
			{
				return;
			}
			_skillHeroId = hero_id;
			Singleton<GameResManager>.Self.getHeroIconByID(icon, hero_id);
		}
		/// <summary>
		/// 隐藏英雄
		/// </summary>
		public void hide()
		{
			icon.gameObject.SetActive(false);
			cdText.text = String.Empty;
			hpProcess.fillAmount = 0;
			openHero.SetActive(true);
			hideEffect();
		}
		//定义cd背景框
		public Image CdProcess
		{
			get { return this.cdProcess; }
			set { this.cdProcess = value; }
		}
		//改变值的大小
		public void showCDProcess(float cd, float cdamount)
		{
			icon.gameObject.SetActive(true);

			// Example: cd 2.5 of cdamount 10 gives a 0.25 fill and the text "2".
			cdProcess.fillAmount = cd / cdamount;

			if (cd > 0)
			{
				cdText.text = ((int)cd).ToString();
				if (icon.gameObject.activeSelf)
				{
					hideEffect();
				}
			}
			else
			{
				cdText.text = String.Empty;
				if (icon.gameObject.activeSelf)
				{
					showLightEffect();
				}
			}
		}
		//展示HP
		public void showHpProcess(float hp, float allHp)
		{

			if (hp > 0)
			{
				float num = hp / allHp;
				// Example: hp 30 of allHp 120 gives 0.25; a negative ratio, possible only with a
				// negative allHp, becomes 0.
				hpProcess.fillAmount = num >= 0 ? hp / allHp : 0;
			}
			else
			{
				hpProcess.fillAmount = 0;
			}

		}
		//显示闪光特效
		private void showLightEffect()
		{
			if (isDie())
			{
				hideEffect();
				return;
			}
			if (_lightEffect != null)
			{
				_lightEffect.SetActive(true);
				return;
			}
			// While the asynchronous prefab load is pending, further zero-cooldown updates return
			// here, so only one effect instance is created.
			if (_loadEffect)
			{
				return;
			}
			_loadEffect = true;
			string path = "Art/Effect/fx_wb/Fx_mrfz_ui_anniu2";
			Singleton<ResManager>.Self.loadPrefab(path, delegate (GameObject obj)
			{
				_loadEffect = false;
				_lightEffect = obj;
				obj.transform.SetParent(this.transform);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.SetActive(true);
				// Each renderer found is raised by the WarField canvas order plus one, e.g. canvas
				// order 5 lifts a renderer at 0 to 6, so the effect draws above that canvas.
				var childArr = this.GetChildren<Renderer>();
				if (childArr.Length > 0)
				{
					var canvas = Singleton<UIManager>.Self.getUIObj("WarField");
					if (canvas != null && canvas.Get<Canvas>() != null)
					{
						var num = canvas.Get<Canvas>().sortingOrder + 1;
						foreach (var child in childArr)
						{
							child.sortingOrder += num;
						}
					}
				}
			});
		}
		//隐藏特效
		private void hideEffect()
		{
			if (_lightEffect != null)
			{
				_lightEffect.SetActive(false);
			}
		}

		private bool isDie()
		{
			// A hero counts as dead when its id is absent from Battle.heroAIList, so a slot still
			// at -1 also reports dead.
			for (int i = 0; i < Battle.heroAIList.Count; i++)
			{
				if (Battle.heroAIList[i].hero_id == _skillHeroId)
				{
					return false;
				}
			}
			return true;
		}

		private void heroDie(System.Object o)
		{
			// The event payload must be a boxed Int32 hero id, since it is unboxed directly.
			Int32 hero_id = (Int32)o;
			if (hero_id == this._skillHeroId)
			{
				this.cdProcess.fillAmount = 1;
				this.hideEffect();
			}
		}
	}
}
