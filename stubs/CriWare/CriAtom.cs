// Stand-in for CRIWARE's CriAtom (ADX2 sound library component): cue sheets load from the files or bytes the callers
// name and are kept by name; category volumes are kept; no sound is made, so the bus levels read silence.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
    public bool dontDestroyOnLoad;

    static readonly Dictionary<string, CriAtomExAcb> cueSheets_g = new Dictionary<string, CriAtomExAcb>();
    static readonly Dictionary<string, float> categoryVolumes_g = new Dictionary<string, float>();
    static bool busAnalyzer_g;

    public class BusAnalyzerInfo
    {
        public float[] peakLevels = new float[8];
        public float[] rmsLevels = new float[8];
        public float[] peakHoldLevels = new float[8];
    }

    /// <summary>The sheet loads when its ACB file exists, or, with a binder, when the binder's package is bound
    /// (the ACB inside the package is not read).</summary>
    public static void AddCueSheet(string name, string acbFile, string awbFile, CriFsBinder binder = null)
    {
        cueSheets_g.Remove(name);
        if (binder != null ? binder.BoundPath != null : File.Exists(acbFile))
        {
            cueSheets_g[name] = new CriAtomExAcb(binder == null ? File.ReadAllBytes(acbFile) : null, awbFile);
        }
    }

    public static void AddCueSheet(string name, byte[] acbData, string awbFile, CriFsBinder awbBinder = null)
    {
        cueSheets_g.Remove(name);
        if (acbData != null)
        {
            cueSheets_g[name] = new CriAtomExAcb(acbData, awbFile);
        }
    }

    public static void RemoveCueSheet(string name)
    {
        cueSheets_g.Remove(name);
    }

    /// <summary>Null when no sheet of that name has loaded.</summary>
    public static CriAtomExAcb GetAcb(string cueSheetName)
    {
        CriAtomExAcb acb;
        return cueSheetName != null && cueSheets_g.TryGetValue(cueSheetName, out acb) ? acb : null;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        categoryVolumes_g[name] = volume;
    }

    public static void SetBusAnalyzer(bool sw)
    {
        busAnalyzer_g = sw;
    }

    public static BusAnalyzerInfo GetBusAnalyzerInfo(int bus)
    {
        return new BusAnalyzerInfo();
    }
}
