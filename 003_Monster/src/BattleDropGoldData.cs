using UnityEngine;

/// <summary>
/// Record of one dropped reward: its local position and a type code (0 gold, 1 experience, 2 item,
/// 3 fragment).
/// </summary>
internal class BattleDropGoldData
{

    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 localPos;

    /// <summary>
    /// 0-金币，1-经验，2-道具，3-碎片...
    /// </summary>
    public int type;
}
