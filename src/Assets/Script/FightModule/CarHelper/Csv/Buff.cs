/*
 * Row type describing a buff: its type, target, attribute name, int array values and duration; int
 * arrays of related buff ids; stacking type and count; effect and sound ids; and a display name.
 * Every property is read-only to callers.
 */
using System;

using UnityEngine;
public class Buff : CsvRow
{
    public int BuffType { get; private set; }
    public int Object { get; private set; }
    public string Attribute { get; private set; }
    public int[] AddAttribute { get; private set; }
    public float BuffTime { get; private set; }
    public int[] MutualBuffObj { get; private set; }
    public int[] ReplacedBuffObj { get; private set; }
    public int AddType { get; private set; }
    public int AddCount { get; private set; }
    public int[] AddBuffObj { get; private set; }
    public int EffectId { get; private set; }
    public int Sound { get; private set; }
    public string BuffName { get; private set; }
}
