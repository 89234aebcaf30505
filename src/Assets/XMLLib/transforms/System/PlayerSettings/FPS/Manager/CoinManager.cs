public class CoinManager : ManagerBase
{

}
