// Stand-in for CRIWARE's CriAtomExCategory: the mute state of each category is kept.
using System.Collections.Generic;

public static class CriAtomExCategory
{
    public static readonly Dictionary<string, bool> Muted = new Dictionary<string, bool>();

    public static void Mute(string name, bool mute) { Muted[name] = mute; }
}
