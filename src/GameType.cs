/// <summary>
/// Kind of level; Scenes builds M1 to M3 as Mission and Endless as Endless.
/// </summary>
public enum GameType
{
    Mission,
    Endless
}
