/*
 * Holds the immutable data for one novel line, copying the text speed and the auto-next delay from
 * the MessageSetting it is given.
 */
namespace Scenario.TextSystem.NovelHolder {
  public sealed class ElemInfo {
    public readonly int id;
    public readonly string msg;
    public readonly float msgSpeed;

    public readonly float autoNextSec;

    public ElemInfo(int id, string msg, MessageSetting messageSetting) {
      this.id = id;
      this.msg = msg;
      this.msgSpeed = messageSetting.msgSetting.messageSpeed;
      this.autoNextSec = messageSetting.autoNextSec;
    }
  }
}
