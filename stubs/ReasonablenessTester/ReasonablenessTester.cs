// Stand-in for the device integrity check plugin (ReasonablenessTester: jailbreak, disk lock, emulator, debugger,
// mock location): a device stand-in that answers each test case with what is set on it, passed unless set otherwise.
using System;
using System.Collections.Generic;

public static class ReasonablenessTester
{
    public enum TestCase
    {
        Jailbroken,
        LockOfDisk,
        EmulatorBoot,
        DebuggerConnected,
        MockLocationAllowed,
    }

    /// <summary>The answer of each test case; a case not set here passes.</summary>
    public static readonly Dictionary<TestCase, bool> Results = new Dictionary<TestCase, bool>();

    public static void test(Dictionary<TestCase, object> param, Action<Dictionary<TestCase, bool>> callback)
    {
        var result = new Dictionary<TestCase, bool>();
        foreach (TestCase test in Enum.GetValues(typeof(TestCase)))
        {
            bool passed;
            result[test] = !Results.TryGetValue(test, out passed) || passed;
        }
        callback(result);
    }
}
