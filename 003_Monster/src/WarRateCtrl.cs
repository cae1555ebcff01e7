/*
 * Handles unlockWeaponRate by asking MonsterCommonModel to unlock the level in nextLv, which
 * WarRateView sets, and sends refreshWeapon from the callback so views redraw.
 */
using FrameWork;
using UnityEngine;
using Monster;

public class WarRateCtrl : Controller<WarRateCtrl>
{
    public int nextLv;
    public WarRateCtrl()
    {
        onEvent(E_Cmd.unlockWeaponRate, unlockWeaponRate);
    }

    public WarRateView MyView
    {
        get
        {
            return View as WarRateView;
        }
    }
    private void unlockWeaponRate()
    {
        Model<MonsterCommonModel>.Self.unlockWeapon(nextLv,delegate () {
            sendEvent(E_Cmd.refreshWeapon);
        });
    }
}
