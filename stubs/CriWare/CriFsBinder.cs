// Stand-in for CRIWARE's CriFsBinder: a bound CPK package; here the path of the package file on disk.
using System;

public class CriFsBinder : IDisposable
{
    public string BoundPath { get; internal set; }

    public void Dispose() { BoundPath = null; }
}
