using UnityEngine;
public class MulLanguage : CsvRow
{
    public string CH { get; private set; }
    public string EN { get; private set; }
    public string HK { get; private set; }
}
