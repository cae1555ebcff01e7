namespace Monster
{
    /// <summary>
    /// Reward effect shown after a spin.
    /// </summary>
    public enum E_RewardEffectType
    {
        none,
        normal,
        zhongjiangle,
        zhuanfanle,
        dazhuantezhuan,
        jiangchiyingjia,
        mianfeiyaojiang,
    }
}
