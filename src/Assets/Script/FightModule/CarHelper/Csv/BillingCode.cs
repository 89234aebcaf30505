/*
 * Row type for a billing table, holding a package name, codes, an integer fee, a name and a
 * description.
 */
using UnityEngine;
public class BillingCode : CsvRow
{
    public string PACKAGE_NAME { get; private set; }
    public string CODE { get; private set; }
    public int FEE { get; private set; }
    public string NAME { get; private set; }
    public string DESCRIPTION { get; private set; }
    public string JD_CODE { get; private set; }
}
