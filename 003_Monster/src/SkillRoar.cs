/*
 * Shows a skill roar effect when a SKILL_TRIGGER_IMAGE_VIEW event carries a skill id: the id picks
 * one of seven preset Images, and a roar prefab is loaded, placed under this object and given that
 * Image's sprite. The listener is added in Start and removed in OnDestroy. A FightEffectComponent
 * on the loaded object gets a 5 second finish time.
 */
using FrameWork;
using Monster;
using UnityEngine;
using UnityEngine.UI;

public class SkillRoar : MonoBehaviour
{
	public SkillRoar()
	{
	}
    public Image skill_200011;
    public Image skill_200021;
    public Image skill_200031;
    public Image skill_200041;
    public Image skill_200051;
    public Image skill_200061;
    public Image skill_200071;
    void Start()
    {
        NewGameEventManager.AddEventListener("SKILL_TRIGGER_IMAGE_VIEW", SKILL_TRIGGER_IMAGE_VIEW);
    }
    void OnDestroy()
    {
        NewGameEventManager.RemoveEventListner("SKILL_TRIGGER_IMAGE_VIEW", SKILL_TRIGGER_IMAGE_VIEW);
    }
    void SKILL_TRIGGER_IMAGE_VIEW(object skill_idObj)
    {
        // The payload must be a boxed int; any other type makes this cast throw.
        int skill_id = (int)skill_idObj;
        // Only a default; the switch replaces it or the method returns.
        Image skillImage = skill_200011;
        bool isExexSuccess = true;
        switch (skill_id)
        {
            case 200011:
                {
                    skillImage = skill_200011;
                    break;
                }
            case 200021:
                {
                    skillImage = skill_200021;
                    break;
                }
            case 200031:
                {
                    skillImage = skill_200031;
                    break;
                }
            case 200041:
                {
                    skillImage = skill_200041;
                    break;
                }
            case 200051:
                {
                    skillImage = skill_200051;
                    break;
                }
            case 200061:
                {
                    skillImage = skill_200061;
                    break;
                }
            case 200071:
                {
                    skillImage = skill_200071;
                    break;
                }
            default:
                {
                    // Unknown ids show nothing.
                    isExexSuccess = false;
                    break;
                }
        }
        if (isExexSuccess == false)
        {
            return;
        }
        Singleton<GameResManager>.Self.loadHeroSkillRoar((GameObject job) =>
        {
            // skillImage is captured by the callback, so the sprite is read when the load
            // completes.
            job.transform.parent = this.transform;
            // Placed 250 units above this object's origin in its local space, at unit scale.
            job.transform.localPosition = new Vector3(0, 250, 0);
            job.transform.localScale = Vector3.one;
            FightEffectComponent fec = job.AddComponent<FightEffectComponent>();
            fec.TriggerFinishAniTime = 5f;
            Image img = job.GetComponentInChildren<Image>();
            img.sprite = skillImage.sprite;
        });

    }
    // Update is called once per frame
    void Update()
    {

    }
}
