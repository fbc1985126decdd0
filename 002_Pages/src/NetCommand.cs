/// <summary>
/// A received message slice: payload bytes start at startOffset and run for size bytes inside
/// message.
/// </summary>
public sealed class NetCommand
{
    public string sender;

    public char commType;

    public byte[] message;

    public int startOffset;

    public int size;
}
