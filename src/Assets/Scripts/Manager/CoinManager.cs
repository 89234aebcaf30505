/// <summary>
/// Manager type with no members of its own; all of its behaviour comes from ManagerBase.
/// </summary>
public class CoinManager : ManagerBase
{

}
