/// <summary>
/// 依赖资源的加载分组(1000及以上为项目分组,不释放)
/// </summary>
public enum LoadDependPriority
{
    Equip = 1000,
}
