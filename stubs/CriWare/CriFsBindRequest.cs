// Stand-in for CRIWARE's CriFsBindRequest: the outcome of a bind.
public class CriFsBindRequest
{
    public bool isDone { get; internal set; }
    public string error { get; internal set; }

    public void Stop() { }
}
