// Stand-in for CRIWARE's CriAtomEx: the global settings the callers make (ACF, DSP bus setting) are kept.
public static class CriAtomEx
{
    public struct CueInfo
    {
        public int id;
        public string name;
    }

    public static byte[] Acf { get; private set; }
    public static string DspBusSetting { get; private set; }

    public static void RegisterAcf(byte[] acfData) { Acf = acfData; }

    public static void AttachDspBusSetting(string settingName) { DspBusSetting = settingName; }

    public static void DetachDspBusSetting() { DspBusSetting = null; }
}
