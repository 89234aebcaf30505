// Stand-in for the pay SDK behind Pay (billing, analytics, push). There is no store and no APK here:
// every payment answers unpaid, unless a test's own call makes the next answer paid; GetApkKey answers "".
using System;
using UnityEngine;

public static class Pay
{
    static bool s_NextPaid;

    /// <summary>Whether the channel is the one whose cheap items are hidden; not this one.</summary>
    public static bool IsDX { get { return false; } }

    /// <summary>The key of the installed APK; there is none here.</summary>
    public static string GetApkKey() { return ""; }

    /// <summary>Asks the store for the item of that code; the callback gets (paid, { code, options }).</summary>
    public static void TryPay(bool isPause, Action<bool, object[]> callback, string code, int[] options = null)
    {
        bool paid = s_NextPaid;
        s_NextPaid = false;
        Debug.Log("Pay.TryPay " + code + (paid ? " paid" : " unpaid"));
        if (callback != null) callback(paid, new object[] { code, options });
    }

    /// <summary>For a test only: the next TryPay answers paid.</summary>
    public static void AnswerNextPaid() { s_NextPaid = true; }

    public static void SendEvent(string key) { Debug.Log("Pay.SendEvent " + key); }

    public static void SendPush() { Debug.Log("Pay.SendPush"); }

    public static void CancelPush() { Debug.Log("Pay.CancelPush"); }
}
