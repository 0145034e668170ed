/// <summary>
/// In the order of the debug menu's grid.
/// </summary>
public enum AIDifficulty
{
    Easy,
    Medium,
    Hard,
}
