/*
 * Quick-draw reaction game driven from scenario script through reset, play and result under the
 * "momentary_" prefix. play starts a stopwatch for the whole round; after the flag delay it shows
 * either the real flag or one random fake and starts a second stopwatch whose seconds appear on
 * the timer. A tap ends the round through hitCheck, and reaching the round length ends it without
 * one. result then reports the outcome as an int and the whole-round elapsed milliseconds.
 */
using System.Diagnostics;
using System.Collections;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Momentary
{
    public class Body : BodyBase
    {
        [SerializeField] private GameObject flag_ = null;
        [SerializeField] private GameObject[] fakeList_ = null;
        [SerializeField] private UI.NumericText.Root timer_ = null;

        /// <summary>
        /// Outcome codes returned by result("result"): 0 Play, 1 Win, 2 Lose, 3 Draw.
        /// </summary>
        private enum Result
        {
            Play = 0,
            Win,
            Lose,
            Draw
        }
        private Result result_;

        private bool isTapped_ = false;

        System.Diagnostics.Stopwatch wholeSW_ = new System.Diagnostics.Stopwatch();
        System.Diagnostics.Stopwatch flagSW_ = new System.Diagnostics.Stopwatch();


        public override void setup(ScenarioPlayer player)
        {
            base.setup(player);
            reset();
        }

        protected override string BindName { get { return "MiniGame_TapAction_Momentary"; } }
        protected override string BinderPrefix { get { return "momentary_"; } }


        private void Start()
        {
            btn_.OnPressedBegin.AddListener(() => { isTapped_ = true; });
        }

        private void flagup(bool isFlag)
        {
            flag_.SetActive(isFlag);
            // Random.Range with ints excludes the upper bound, so any fake index can be picked;
            // every fake stays hidden when the real flag shows.
            int fakeIdx = UnityEngine.Random.Range(0, fakeList_.Length);
            for (int i = 0; i < fakeList_.Length; ++i)
            {
                fakeList_[i].SetActive(!isFlag && fakeIdx == i);
            }
        }

        private Result hitCheck(long flagMSec, bool isFlag)
        {
            // Tapping a fake always loses, and tapping the real flag wins only once the flag delay
            // has passed, so a tap at 1500 ms against a 2000 ms delay loses.
            if (!isFlag) { return Result.Lose; }
            if (flagMSec <= wholeSW_.ElapsedMilliseconds) { return Result.Win; }
            return Result.Lose;
        }

        private double msec2sec(long l)
        {
            // e.g. 1234 ms becomes about 1.234 s; the product is computed in float and then
            // widened to double.
            return l * 0.001f;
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

            timer_.setValue(0, true);

            flag_.SetActive(false);
            for (int i = 0; i < fakeList_.Length; ++i)
            {
                fakeList_[i].SetActive(false);
            }
        }
        private IEnumerator play(ScrArg argWholeMSec, ScrArg argFragMSec, ScrArg argType)
        {
            bool isFlagup = false;
            bool type = argType.Bool;
            long wholeMSec = argWholeMSec.I64;
            long flagMSec = argFragMSec.I64;

            setEnableInput(true);

            //reset
            flagSW_.Reset();
            wholeSW_.Reset();
            wholeSW_.Start();
            // flagSW_ was just reset, so the timer shows 0 until the flag fires.
            timer_.setValue(msec2sec(flagSW_.ElapsedMilliseconds), true);

            result_ = Result.Play;
            isTapped_ = false;

            while (true)
            {
                //発火
                if (flagMSec <= wholeSW_.ElapsedMilliseconds)
                {
                    // isFlagup makes the flag appear, and its stopwatch start, only once.
                    if (!isFlagup) { isFlagup = true; flagSW_.Start(); flagup(type); }

                    //タイマー
                    timer_.setValue(msec2sec(flagSW_.ElapsedMilliseconds), false);
                }

                //タップしたら
                if (isTapped_)
                {
                    result_ = hitCheck(flagMSec, type);
                    break;
                }

                //時間切れ
                if (wholeMSec <= wholeSW_.ElapsedMilliseconds || !wholeSW_.IsRunning)
                {
                    // Timing out against the real flag is a loss; waiting out a fake is a draw.
                    result_ = (type ? Result.Lose : Result.Draw);
                    break;
                }

                yield return null;
            }

            setEnableInput(false);

            //await定数で経過時間を確認するため、ストップはここでやる
            wholeSW_.Stop();

            // After an early tap flagSW_ never started, so the final timer reads 0.
            timer_.setValue(msec2sec(flagSW_.ElapsedMilliseconds), true);
        }

        private ScrArg result(ScrArg target)
        {
            switch (target.Str)
            {
                // Time since play started, flag delay included, not the reaction time alone.
                case "time": return ScrArg.ret(wholeSW_.ElapsedMilliseconds);
                case "result": return ScrArg.ret((int)result_);
                default: break;
            }

            return ScrArg.ret(0);
        }
    }
}
