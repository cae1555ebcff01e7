namespace Monster
{
    /// <summary>
    /// Scene modes. Names are sent to the server as they are; numbers travel in E_Cmd.loadScene
    /// (PatternSelectView sends 1, 5 and 6; Battle.cancelBattle sends 0 for the main city).
    /// </summary>
    public enum E_GameMode
    {
        MainCity = 0,
        Battle = 1,
        Boot = 2,
        Loading = 3,
        BattleRed = 5,
        BattleHight = 6,
    }
}
