/*
 * Row type holding one car type's name.
 */
using UnityEngine;
public class CSVCarType : CsvRow
{
    public string Name { get; private set; }
}
