/*
 * Empty controller singleton for the honor feature; it declares no members.
 */
using AppSettings;
using FrameWork;
using Monster;

public class HonorCtrl : Controller<HonorCtrl>
{
}
