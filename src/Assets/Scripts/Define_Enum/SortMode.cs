/// <summary>
/// Sort key: by game object, by id, or by creation time.
/// </summary>
public enum SortMode
{
    ByGameObject = 0,
    ById = 1,
    ByCreationTime = 2,
}
