// Stand-in for CRIWARE's CriFsUtility: binding a CPK package the callers name, done when the file is found.
using System;
using System.IO;

public static class CriFsUtility
{
    public static CriFsBindRequest BindCpk(CriFsBinder binder, string path)
    {
        string local = path.StartsWith("file://") ? new Uri(path).LocalPath : path;
        var req = new CriFsBindRequest();
        if (File.Exists(local) || Directory.Exists(local))
        {
            binder.BoundPath = local;
        }
        else
        {
            req.error = "cpk not found: " + path;
        }
        req.isDone = true;
        return req;
    }
}
