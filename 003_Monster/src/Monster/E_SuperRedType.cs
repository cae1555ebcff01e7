namespace Monster
{
    /// <summary>
    /// Super red packet kinds; the number is the server's "type".
    /// </summary>
    public enum E_SuperRedType
    {
        chickFruit = 1,
        superFruit = 2,
        luckyTree = 3,
    }
}
