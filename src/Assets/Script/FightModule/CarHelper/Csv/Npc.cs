using UnityEngine;
public class Npc : CsvRow
{
    public int Type { get; private set; }
    public int[] AIType { get; private set; }
    public int HP { get; private set; }
    public int DEF { get; private set; }
    public float MaxSpeed { get; private set; }
    public float Acc { get; private set; }
    public float CornerSpeed { get; private set; }
    public int ModelID { get; private set; }
    public string SceneHead { get; private set; }
    public int BirthMusic { get; private set; }
}
