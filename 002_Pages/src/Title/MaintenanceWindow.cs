/*
 * Opens a maintenance notice window from a prefab path and, once the window hands back its body,
 * fills in the maintenance period and an extra message. Both Unix times go through
 * Timer.Statics.uts2JPTime, and an end time of 0 selects the open-ended message. The window grows
 * taller by the height the extra message needs.
 */
using UnityEngine;
using System;
using UI;
using UnityEngine.UI;

namespace Title
{
  public sealed class MaintenanceWindow : ResourcesSimpleWindow.BodyBase
  {
    /// <summary>
    /// The callback casts the body to MaintenanceWindow, so the prefab at this path must carry that
    /// component.
    /// </summary>
    public static void create(RectTransform parent, Action closeCallback, long startUnixTime, long endUnixTime, string addMsg)
    {
      // ウィンドウを生成
      ResourcesSimpleWindow.create(parent,
                                   "jp/title/MaintenanceWindow",
                                   Vector2.zero,
                                   null,
                                   false,
                                   false,
                                   (ret) => ((MaintenanceWindow)ret).setup(closeCallback, startUnixTime, endUnixTime, addMsg));
    }


    private void setup(Action closeCallback, long startUnixTime, long endUnixTime, string addMsg)
    {
      var pregameAccessor = PregameMessageTableAccessor.Instance;

      // Hours and minutes are zero-padded, so 9:05 becomes "09:05". Month and day are also padded
      // to two digits as strings.
      var timeFormat = "{0:00}:{1:00}";
      var startTime = convertTime(startUnixTime);
      var startTimeStr = string.Format(timeFormat, startTime.Hour, startTime.Minute);

      // An end of 0 means no end time is set, so the undecided message gets four arguments (year,
      // month, day, time) instead of eight.
      if(endUnixTime == 0) {
        termLbl_.text = string.Format(pregameAccessor.getMessage("MAINTENANCE_TERM_UNDECIDED"),
                                       startTime.Year,
                                       startTime.Month.ToString("00"),
                                       startTime.Day.ToString("00"),
                                       startTimeStr);
      }
      else {
        var endTime = convertTime(endUnixTime);
        var endTimeStr = string.Format(timeFormat, endTime.Hour, endTime.Minute);

        termLbl_.text = string.Format(pregameAccessor.getMessage("MAINTENANCE_TERM"),
                                      startTime.Year,
                                      startTime.Month.ToString("00"),
                                      startTime.Day.ToString("00"),
                                      startTimeStr,
                                      endTime.Year,
                                      endTime.Month.ToString("00"),
                                      endTime.Day.ToString("00"),
                                      endTimeStr);
      }

      // addMsg is passed by ref, so the label gets whatever text the measuring call leaves in it.
      var size = UITextEx.calcPreferredSize(addMsgLbl_, ref addMsg);
      addMsgLbl_.text = addMsg;

      var rectSize = this.rectTransform.sizeDelta;
      // Only the height grows, by the message height; for example, a window 400 tall plus a
      // 120-tall message gives 520.
      this.rectTransform.sizeDelta = new Vector2(rectSize.x, rectSize.y + size.y);

      closeBtn_.onClick.AddListener(() =>
                                    {
                                      // The window closes before closeCallback runs, and the
                                      // callback may be null.
                                      close(null, true);
                                      if(closeCallback != null) {
                                        closeCallback();
                                      }
                                    });
    }

    private DateTimeOffset convertTime(long unixTime)
    {
      return Timer.Statics.uts2JPTime(unixTime);
    }

    [SerializeField]
    private Button closeBtn_ = null;
    [SerializeField]
    private UITextEx termLbl_ = null;
    [SerializeField]
    private UITextEx addMsgLbl_ = null;
  }
}
