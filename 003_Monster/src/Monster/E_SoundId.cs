namespace Monster
{
    /// <summary>
    /// Row ids of the sound table (GameConfig/sound). GameAudio and MagicTreeView play other rows by number
    /// (7-10, 15-18, 104-106, 201-214, 301, 401, 501, 502): not_enough and item_get are GameAudio's 15 and 16,
    /// the two MagicTree sounds are MagicTreeView's 501 and 502, and the rest avoid those numbers.
    /// </summary>
    public enum E_SoundId
    {
        btn_click = 1,
        sc_main = 2,
        sc_gate = 3,
        sc_youlechang = 4,
        sc_bingong = 5,
        sc_zhihui = 6,
        baozha = 11,
        chongwuzidan = 12,
        monster_attack = 13,
        fanpai = 14,
        not_enough = 15,
        item_get = 16,
        fruit_run = 19,
        zhongjiangle = 20,
        zuanfanle = 21,
        dazhuantezhuan = 22,
        dishuchuxian = 23,
        zadishu = 24,
        summon_gold_card = 25,
        shengjizhuangbei = 26,
        wujiangshengji = 27,
        xingyunyaojiang = 28,
        id35 = 35,
        id36 = 36,
        id37 = 37,
        id38 = 38,
        id39 = 39,
        playground_gamut_1 = 41,
        playground_gamut_2 = 42,
        playground_gamut_3 = 43,
        playground_gamut_4 = 44,
        playground_gamut_5 = 45,
        playground_gamut_6 = 46,
        playground_gamut_7 = 47,
        playground_gamut_8 = 48,
        playground_gamut_9 = 49,
        playground_gamut_10 = 50,
        playground_gamut_11 = 51,
        playground_gamut_12 = 52,
        MagictreeMove = 501,
        MagictreeResult = 502,
    }
}
