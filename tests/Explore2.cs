using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Explore2
{
    [Fact]
    public void Explore() { NewProcess.Run(typeof(Explore2), nameof(Step)); }

    static void Step()
    {
        PlayerObject p = RaceRuntimeTests.EnterRace(1006);
        foreach (var kv in PropDispose.FixObjDict) Console.WriteLine("FIX " + (kv.Key == null ? "null" : kv.Key.name + " " + kv.Key.GetComponent<PropObject>().PropId + " active " + kv.Key.activeSelf + " pos " + kv.Key.transform.position) + " len " + kv.Value.roadLen + " show " + kv.Value.show);
        foreach (var o in UnityEngine.Object.FindObjectsOfType<PropObject>()) Console.WriteLine("PO " + o.name + " " + o.PropId + " h " + o.PropHandleType + " prop " + o.Prop + " z " + o.transform.position);
        Console.WriteLine("roadlen " + PropBirth.m_Roadlen);
    }
}
