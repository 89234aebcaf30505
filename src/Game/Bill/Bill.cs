/*
 * Handles one payment at a time through a singleton created when the class is first used, which
 * loads the pack data once in its constructor. Begin picks the path by currency. Coin and diamond
 * costs are deducted from the pack straight away, and then success or fail is raised. RMB payments
 * look up the billing row, pass its JD_CODE and the options to Pay.TryPay, and report back through
 * PurchasedCallback. Both paths raise the same public success and fail fields, so callers must
 * assign them before calling Begin.
 */
using System;


public class Bill
{
    private Bill() 
    {
        pack = Save.GetPackData();
    }

    static Bill m_instance = new Bill();

    public static Bill instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Assigning this field replaces the previous handler. For RMB payments it is read only when
    /// the payment callback arrives, so the handler in place at that moment receives the options.
    /// </summary>
    public Action<int[]> success;
    public Action fail;

    bool isRmbP = false;

    PackData pack;

    /// <summary>
    /// Only coin and diamond payments use cost. Only RMB payments use billID and isGamePause. Any
    /// other MoneyType does nothing and raises neither callback.
    /// </summary>
    public void Begin(MoneyType type, int cost, int billID, bool isGamePause, params int[] options)
    {
        switch(type)
        {
            case MoneyType.Coin:
            case MoneyType.Diamond:
                {
                    bool isSucess = false;
                    pack.Cost(type, cost, out isSucess);

                    if (isSucess)
                    {
                        if (success != null)
                        {
                            success(options);
                        }
                    }
                    else
                    {
                        if (fail != null)
                        {
                            fail();
                        }
                    }
                }
                break;
            case MoneyType.RMB:
                BillingCode bc = CsvTable<BillingCode>.GetRow(billID);
                // When no billing row matches billID, neither success nor fail is raised.
                if (bc != null)
                {
                    string jdCode = bc.JD_CODE;

                    Pay.TryPay(isGamePause, PurchasedCallback, jdCode, options);
                }
                break;
        }
    }

    void PurchasedCallback(bool pSucceed, object[] pArgs)
    {
        if (pSucceed)
        {
            int length = pArgs.Length;
            // The options array is expected at index 1 of the payment callback's arguments.
            int[] options = (int[])pArgs[1];

            if (success != null)
            {
                success(options);
            }
        }
        else
        {
            if (fail != null)
            {
                fail();
            }
        }
    }

}
