using System;
using UI;
using UnityEngine;
using UniRx;

namespace Pages.Frame.PartyTop.SuggestConfirmWin
{
	[AddComponentMenu("Pages/Frame/PartyTop/SuggestConfirmWin/Body")]
	public sealed class Body
    : MonoBehaviourEx
  {
    //----- params -----
    public enum SeriesChange
    {
      None,
      AtoS,
      StoA,
      Other,
    }

    //----- field -----
    [SerializeField]
    private Animator anim_ = null;

    [SerializeField]
    private UITextEx seriesChangeWarn_ = null;
    [SerializeField]
    private UITextEx warn_ = null;
    [SerializeField]
    private UITextEx otherOff_ = null;
    [SerializeField]
    private UIButtonEx yesButton_ = null;
    [SerializeField]
    private UIButtonEx noButton_ = null;
    //----- method -----

    public void setup(Action onSubmit, Action onCancel)
    {
      yesButton_.onClick.AddListener(() => onSubmit?.Invoke());
      noButton_.onClick.AddListener(() => onCancel?.Invoke());
    }

    // パネルの出現。
    public void show(bool isView, bool isOtherEquipping, SeriesChange seriesChange)
    {
      // With the view off, the window is never shown and Yes is pressed at once, so onSubmit still
      // runs without asking.
      if (isView == false)
      {
        yesButton_.forcePress();
        return;
      }

      anim_.SetBool("Visible", true);

      // The equipped-by-others warning and its removal note are shown or hidden together.
      warn_.gameObject.SetActive(isOtherEquipping);
      otherOff_.gameObject.SetActive(isOtherEquipping);
      switch (seriesChange)
      {
      // Only None hides the series warning; the other cases show it and set its text.
      case SeriesChange.None: seriesChangeWarn_.gameObject.SetActive(false); break;
      default: seriesChangeWarn_.gameObject.SetActive(true); break;
      }
      switch (seriesChange)
      {
      case SeriesChange.AtoS: seriesChangeWarn_.text = Configs.getMessageStr("P_PARTYTOP_MSG_SUGGEST_SERIES_NORMAL_TO_SPECIAL"); break;
      case SeriesChange.StoA: seriesChangeWarn_.text = Configs.getMessageStr("P_PARTYTOP_MSG_SUGGEST_SERIES_SPECIAL_TO_NORMAL"); break;
      case SeriesChange.Other: seriesChangeWarn_.text = Configs.getMessageStr("P_PARTYTOP_MSG_SUGGEST_SERIES_MIX"); break;
      }
    }

    /// <summary>
    /// Emits once, after the fade-out has finished or the animator is in any state other than
    /// FadeOut and is not going into it.
    /// </summary>
    public IObservable<UniRx.Unit> hide()
    {
      return UniRx.Observable.ReturnUnit()
        .Do(_ => anim_.SetBool("Visible", false))
        .SelectMany(_ => UniRx.Observable.EveryUpdate())
        .SelectMany(_ =>
          {
            var state = anim_.GetCurrentAnimatorStateInfo(0);
            // normalizedTime reaches 1 at the end of one play of the state, so the fade must have
            // fully played. While the transition into FadeOut runs, the current state is still the
            // visible one and FadeOut is the next.
            return Observable.Return(!anim_.GetNextAnimatorStateInfo(0).IsName("FadeOut")
              && (!state.IsName("FadeOut") || (state.IsName("FadeOut") && 1.0f <= state.normalizedTime)));
          })
        .Where(b => b)
        .Take(1)
        .SelectMany(_ => UniRx.Observable.ReturnUnit());
    }
  }
}
