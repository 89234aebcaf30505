/// <summary>
/// Faction selector: two factions at 1 and 2, plus All at 3.
/// </summary>
public enum FactionType
{
    Autobots = 1,
    Destron = 2,
    All = 3,
}
