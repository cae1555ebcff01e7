/*
 * Holds the text fields of one reward-ranking row, filled by FruitBetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class FruitRewardRankItem : MonoBehaviour
{
    public Text vipNum;
    public Text userName;
    public Text money;
    public Text day;
    public Text time;
}
