public enum ObjectType
{
    NPC = 0,
}
