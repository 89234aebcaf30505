/*
 * Row type linking a UI element path to a sound effect id, plus two further text columns.
 */
using UnityEngine;
public class BtnSE : CsvRow
{
    public string UI { get; private set; }
    public string Path { get; private set; }
    public int SEID { get; private set; }
    public string TongJiKey { get; private set; }
    public string MiaoShu { get; private set; }
}
