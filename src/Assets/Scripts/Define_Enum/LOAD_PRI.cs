/// <summary>
/// 加载分组: 玩家的资源跟随赛道释放
/// </summary>
public enum LOAD_PRI
{
    PLAYER = AssetGroup.SceneElement,
}
