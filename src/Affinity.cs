/// <summary>
/// Side of a unit; BasicUnit.Die reports kill rewards only for Enemy.
/// </summary>
public enum Affinity
{
    Player,
    Enemy
}
