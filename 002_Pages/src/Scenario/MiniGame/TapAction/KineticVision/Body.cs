/*
 * Timing-gauge mini game driven from scenario script, with reset, play and result bound under the
 * "kineticVision_" prefix. play loops a gauge from 0 to 1 at the scripted speed until the button
 * is pressed, and result("rate") then reads the value where it stopped. The press is picked up by
 * the listener added in Start, which sets isTapped_.
 */
using System.Collections;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.KineticVision
{
    public class Body : BodyBase
    {
        [SerializeField] private CanvasGroup uiCG_ = null;
        [SerializeField] private UI.GaugeBar gauge_ = null;

        private bool isTapped_ = false;


        public override void setup(ScenarioPlayer player)
        {
            base.setup(player);
            reset();
        }



        protected override string BindName { get { return "MiniGame_TapAction_KineticVision"; } }
        protected override string BinderPrefix { get { return "kineticVision_"; } }


        private void Start()
        {
            btn_.OnPressedBegin.AddListener(() => { isTapped_ = true; });
        }


        protected override void bind(ref FunctionUtil.FunctionBinder binder)
        {
            base.bind(ref binder);

            binder.bind(BinderPrefix + "reset", reset);
            binder.bindSAE(BinderPrefix + "play", play);
            binder.bindSA(BinderPrefix + "result", result);
        }

        private void reset()
        {
            setEnableInput(false);

            uiCG_.alpha = 0f;
            gauge_.setValue(0f);
        }

        private IEnumerator play(ScrArg argSpeed)
        {
            float speed = argSpeed.F;
            float dt = 0f;

            setEnableInput(true);

            //黒背景
            uiCG_.alpha = 1f;
            //タップ判定
            isTapped_ = false;
            while (true)
            {
                dt += Timer.Statics.fixedDeltaT(2f, false);
                // Sawtooth: dt / speed wraps at 1, so speed 2 and dt 3 give 1.5, shown as 0.5; the
                // gauge refills every speed units of dt.
                gauge_.setValue(Mathf.Clamp01(Mathf.Repeat(dt / speed, 1f)));

                // Checked after the gauge update, so the frame that sees the tap still advances
                // the gauge once.
                if (isTapped_) { break; }

                yield return null;
            }

            setEnableInput(false);
        }

        private ScrArg result(ScrArg target)
        {
            switch (target.Str)
            {
                case "rate": return ScrArg.ret(gauge_.Value);
                default: break;
            }

            return ScrArg.ret(0);
        }




    }
}
