/*
 * Row type pairing a buff id with an effect name.
 */
using UnityEngine;
public class BuffPropData : CsvRow
{
    public int BuffId { get; private set; }
    public string EffectName { get; private set; }
}
