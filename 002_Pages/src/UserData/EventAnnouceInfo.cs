namespace UserData
{
/// <summary>
/// イベント告知 (サーバーの告知一件)
/// </summary>
public class EventAnnouceInfo
{
    /// <summary>
    /// 告知を出す場所。値はサーバーの target_id そのもの。
    /// </summary>
    public enum Target
    {
    }

    public readonly Target target;
    public readonly int messageId;

    public EventAnnouceInfo(WebApi.Decoder.CommonEventAnnounceType info)
    {
        target = (Target)info.TargetId;
        // A missing message id reads as 0.
        messageId = (int)(info.MessageId ?? 0);
    }
}
}
