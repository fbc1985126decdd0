/*
 * Central UI hub for the Flappy mini game: setup and setMsg fan out to the title, tap prompt,
 * result panels, score HUD and pause window, and pausing drives Time.timeScale. mode_ picks the
 * variant: setGameMode chooses the title window, reset shows the rank only in mode 1, and
 * setResultWindow uses the clear or over panel in mode 1 and the plain result panel otherwise. The
 * static addScore and setRank forward to ScoreRank's static state, so gameplay code can report
 * without holding a reference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;


namespace Scenario.MiniGame.TapAction.Flappy
{
    public class UICtrl : MonoBehaviourEx
    {
        [SerializeField] private Title title_ = null;
        [SerializeField] private TapToStart tapToStart_ = null;
        [SerializeField] private Result result_ = null;
        [SerializeField] private RaceResult clear_ = null;
        [SerializeField] private RaceResult over_ = null;
        [SerializeField] private ScoreRank scoreRank_ = null;
        [SerializeField] private UI.UIButtonEx pauseBtn_ = null;
        [SerializeField] private PauseWin pauseWin_ = null;

        /// <summary>
        /// Stays 0 until setGameMode runs; mode 0 shows the aprilFools_ title object, and mode 1
        /// turns on rank display and the race result panels.
        /// </summary>
        private int mode_;



        public Title Title { get { return title_; } }
        public TapToStart TapToStart { get { return tapToStart_; } }

        //##########
        //public functions


        public void setup(Action restart, Action end)
        {
            title_.setup(end);
            tapToStart_.setup();
            result_.setup(restart, end);
            clear_.setup(restart, end);
            over_.setup(restart, end);
            scoreRank_.setup();
            pauseBtn_.gameObject.SetActive(false);

            //ボタンの処理
            pauseBtn_.onClick.AddListener(() =>
            {
                Sound.Player.playSE("flappy_se001");
                pauseWin_.setActive(true);
                // A time scale of 0 stops deltaTime-driven movement while the pause window is up;
                // each pause-window callback below sets it back to 1.
                Time.timeScale = 0f;
            });
            pauseBtn_.interactable = true;

            pauseWin_.setup(() =>
            {
                // restart runs while timeScale is still 0; it returns to 1 only after restart
                // returns.
                restart();
                Time.timeScale = 1f;
            }, () =>
            {
                Sound.Player.playSE("flappy_se001");
                Time.timeScale = 1f;
            }, () =>
            {
                end();
                Time.timeScale = 1f;
            });
        }

        public void setMsg(Func<string, string> getMsg)
        {
            title_.setMsg(getMsg);
            tapToStart_.setMsg(getMsg);
            result_.setMsg(getMsg);
            clear_.setMsg(getMsg);
            over_.setMsg(getMsg);
            pauseWin_.setMsg(getMsg);
        }

        public void reset()
        {
            pauseBtn_.gameObject.SetActive(true);
            scoreRank_.reset(mode_);
        }

        public void update()
        {
            scoreRank_.update();
        }

        public void setGameMode(int mode)
        {
            mode_ = mode;
            title_.setTitleWindow(mode_ == 0);
        }
        public void setResultWindow(bool b, bool isGoal)
        {
            scoreRank_.setActive(!b);
            pauseBtn_.interactable = !b;

            // In mode 1 only one of clear_ or over_ is updated, chosen by isGoal, so hiding a
            // panel needs the same isGoal that showed it.
            if (mode_ == 1)
            {
                if (isGoal)
                {
                    clear_.setParam(scoreRank_.Score, scoreRank_.Rank, b);
                }
                else
                {
                    over_.setParam(scoreRank_.Score, scoreRank_.Rank, b);
                }
            }
            else
            {
                result_.setScore(scoreRank_.Score);
                result_.setActive(b);
            }
        }



        public static void addScore(uint add) { ScoreRank.addScore(add); }
        public static void setRank(int rank) { ScoreRank.setRank(rank); }

    }
}
