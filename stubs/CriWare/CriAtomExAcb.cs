// Stand-in for CRIWARE's CriAtomExAcb: a loaded cue sheet (ACB data and the name of its wave bank).
public class CriAtomExAcb
{
    public readonly byte[] Data;
    public readonly string AwbFile;

    public CriAtomExAcb(byte[] data, string awbFile)
    {
        Data = data;
        AwbFile = awbFile;
    }

    /// <summary>The cue table inside the ACB is not read here, so the list is empty; cues still play by name or id.</summary>
    public CriAtomEx.CueInfo[] GetCueInfoList()
    {
        return new CriAtomEx.CueInfo[0];
    }
}
