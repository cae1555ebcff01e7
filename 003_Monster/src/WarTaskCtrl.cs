/*
 * Controls the battle task panel, exposing its registered view as a WarTaskView.
 */
using FrameWork;
using Monster;

public class WarTaskCtrl : Controller<WarTaskCtrl>
{
    public WarTaskView MyView
    {
        get
        {
            return View as WarTaskView;
        }
    }
}
