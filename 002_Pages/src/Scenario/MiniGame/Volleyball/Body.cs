/*
 * Runs a turn-based volleyball minigame driven by script calls. The script first stages params and
 * skills, builds skills and units from them, and sets the match rules; it then calls progressNext
 * repeatedly, and each call runs one step of the Progress state machine. Each play step has the
 * acting unit choose a skill (a button choice for the Self team, a random pick for the other
 * team), rolls for success, and spends stamina. A per-step callback then picks the next step and
 * the next acting unit. ScorePoint rotates positions, swaps the serve and adds a point; ScoreSet
 * adds a set until a team reaches the set count. The overlay is created in setup and refreshed
 * before and after every step, and getter functions expose scores, unit params and ball state to
 * the script.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using FunctionUtil;
using UnityEngine;

namespace Scenario.MiniGame.Volleyball
{
    public sealed partial class Body : Base
    {
        public Body()
        {
        }

        /// <summary>
        /// Prefab assigned on the component; setup instantiates a copy of it into overray_ rather
        /// than using it directly.
        /// </summary>
        [SerializeField]
        Overray overrayPrefab_;


        // 各データ
        private GameStatus status_ = new GameStatus();
        /// <summary>
        /// currentBall_ is changed by each play step's callback; preBall_ is a snapshot taken in
        /// playAction just before that change, so the script can compare before and after.
        /// </summary>
        private Ball currentBall_ = new Ball();
        private Ball preBall_ = new Ball();

        // オーバーレイ
        Overray overray_;

        /// <summary>
        /// progressNext yields the executed step as (int) of this enum, so the numeric values (Init
        /// 1, StandbyServe 2, Serve 3 and so on) are what scripts receive; reordering members
        /// changes them.
        /// </summary>
        enum Progress
        {
            Invalid = 0,
            Init,
            StandbyServe,
            Serve,
            Receve,
            Toss,
            Attak,
            Block,
            ScorePoint,
            ScoreSet,
            Result,
            Finish,
        }

        public override void setup(ScenarioPlayer player)
        {
            // setupCore runs before the overlay is created, so unit slots and tables are fresh
            // before any script binding can touch them.
            base.setup(player);

            setupCore();

            overray_ = UnityEngine.Object.Instantiate<Overray>(this.overrayPrefab_);
            // Passing false keeps the overlay's local layout values instead of preserving its
            // world position under the layouter.
            overray_.transform.SetParent(player.Layouter.transform, false);
            overray_.setup();

        }

        public override void delete()
        {
            // Checks both the overlay and its GameObject before destroying; clearing overray_
            // afterwards means a second delete call does nothing.
            if (null != ((null != overray_) ? overray_.gameObject : null))
            {
                UnityEngine.Object.Destroy(overray_.gameObject);
            }
            overray_ = null;
        }

        protected override string BindName
        {
            get
            {
                return "MiniGame_Volleyball";
            }
        }

        void setupCore()
        {
            // Replaces every table, so all skills, units and staged data from an earlier setup are
            // discarded; unitList_ starts as six null slots until setupUnitParam fills them.
            tmpParams_ = new Dictionary<uint, Tmp>();
            tmpSkills_ = new List<List<Skill>>();
            skillList_ = new Dictionary<uint, Skill>();
            unitList_ = new Unit[6];
            currentBall_.reset();
            preBall_.reset();
        }

        /// <summary>
        /// スキルの成否判定
        /// </summary>
        bool isSkillSuccess(Unit unit, Skill skill, Ball ball)
        {
            // Chance is the skill rate plus the ball's stability, halved when stamina is zero or
            // below. Example: Rate 0.6, StabilityPower 0.1, stamina 0 gives 0.35. Random.value
            // lies in 0..1 inclusive, so a rate of 1 or more always succeeds.
            float rate = skill.Rate + ball.StabilityPower;

            if (0f >= unit.Stamina)
            {
                rate *= 0.5f;
            }

            // A non-positive rate returns false explicitly, so the roll never decides it.
            if (0f >= rate)
            {
                return false;
            }
            return UnityEngine.Random.value <= rate;

        }

        /// <summary>
        /// 反射の成否判定
        /// </summary>
        bool isReflectSuccess(Skill skill, Ball ball)
        {
            // Same roll as isSkillSuccess but on the skill's reflection value, with no stamina
            // penalty; playBlock calls it only after the block itself succeeds.
            float rate = skill.Refrection + ball.StabilityPower;
            if (0f >= rate)
            {
                return false;
            }
            return UnityEngine.Random.value <= rate;

        }

        // ゲームの初期化
        void gameInit()
        {
            // 先攻攻撃方向を決める
            status_.setServeRight((0 == UnityEngine.Random.RandomRange(0, 2)) ? Team.Self : Team.Opponent);
            // The line above draws an int RandomRange over 0..1, so each team serves first with
            // even chance; status is then reset for a new game.
            status_.reset(true, false);

            // The next progressNext call will run preRalleySetting.
            progress_ = Progress.StandbyServe;
        }

        // ラリーのターンの設定
        void preRalleySetting()
        {
            // Every slot is dereferenced, so all six units must have been built with
            // setupUnitParam before the first rally.
            for (int idx = 0; idx < unitList_.Length; ++idx)
            {
                unitList_[idx].resetParam(false);
            }
            currentBall_.reset();
            preBall_.reset();

            // The serve is played by the serving team's unit in the Recever position; First throws
            // if that team has no such unit.
            if (Team.Self == status_.ServeRight)
            {
                // 先攻時
                currentActionUnit_ = unitList_.Where(a => a.Team == Team.Self).First(a => a.Pos == Position.Recever);
            }
            else
            {
                // 後攻時
                currentActionUnit_ = unitList_
                    .Where(a => a.Team != Team.Self)
                    .First(a => a.Pos == Position.Recever)
                    ;
            }
            // Clearing nextActionUnit_ makes playAction keep the server chosen here instead of a
            // leftover unit from the last rally.
            nextActionUnit_ = null;
            preActionUnit_ = null;
            progress_ = Progress.Serve;
        }
        // ラリーのターンの後設定
        void postRalleySetting()
        {
            for (int idx = 0; idx < unitList_.Length; ++idx)
            {
                // Rotates every unit by one position, wrapping values below zero to Setter; this
                // happens after every rally, regardless of who scored.
                Position nextPos = unitList_[idx].Pos - 1;
                if (nextPos < 0)
                {
                    nextPos = Position.Setter;
                }
                unitList_[idx].setPosition(nextPos);
            }

            // 先攻後攻切り替え
            status_.switchServeRight();
            // The serve switches every rally; the point goes by currentBall_.Team, the team
            // recorded by the last ball update, and addPoint receives true when that team is not
            // Self.
            status_.addPoint(Team.Self != currentBall_.Team);

            // ラリー終了判定
            bool endRally = status_.MaxPoint <= status_.ScoreSelf.point
                || status_.MaxPoint <= status_.ScoreOpponent.point
                ;
            // With deuce on, reaching MaxPoint is not enough. Example: MaxPoint 25, score 25-24
            // gives diff 1, so play continues; 26-24 ends the set. Without deuce, 25-24 ends it.
            if (endRally)
            {
                if (status_.IsDeuce)
                {
                    int diff = Math.Abs(status_.ScoreSelf.point - status_.ScoreOpponent.point);
                    endRally = (2 <= diff);
                }
            }

            if (endRally)
            {
                progress_ = Progress.ScoreSet;
            }
            else
            {
                progress_ = Progress.StandbyServe;
            }
        }
        // セットの終了設定
        void gameSet()
        {
            // addSet receives true only when Self has strictly more points; a tie passes false.
            status_.addSet(status_.ScoreOpponent.point < status_.ScoreSelf.point);

            // Example: GameSetNum 2 means the first team to hold two sets moves to Result.
            if ((status_.GameSetNum <= status_.ScoreSelf.set)
                || (status_.GameSetNum <= status_.ScoreOpponent.set)
            )
            {
                // ゲーム終了
                progress_ = Progress.Result;
            }
            else
            {
                // Otherwise scores are reset for the next set; the serve right is not re-drawn
                // here, so it stays as postRalleySetting left it.
                status_.reset(true, false);

                progress_ = Progress.StandbyServe;
            }
        }

        // サーブ
        IEnumerator playServe()
        {
            // Serve: offers the actor's Attack skills, deals no extra stamina damage, and on
            // success hands the ball to the other team's receiver; failure ends the rally.
            return playAction((unit) =>
            {
                return unit.CurrentPos.skills.Where(a => a.Type == Skill.SkillType.Attack).ToArray();
            }, () =>
            {
                return "*サーブ";
            }, (ball, skill) =>
            {
                return 0;
            }, (unit, ball, skill, success) =>
            {
                ball.serve(skill, unit, success);
                if (success)
                {
                    progress_ = Progress.Receve;
                    // currentActionUnit_ is the server here, because playAction assigns it before
                    // calling this callback.
                    return unitList_
                        .Where(a => a.Team != currentActionUnit_.Team)
                        .First(a => a.Pos == Position.Recever)
                        ;
                }
                else
                {
                    progress_ = Progress.ScorePoint;
                    return null;
                }
            });

        }
        // レシーブ
        IEnumerator playReceve()
        {
            // Receive: offers Defence skills; on success the receiver's own setter acts next.
            return playAction((unit) =>
            {
                return unit.CurrentPos.skills.Where(a => a.Type == Skill.SkillType.Defence).ToArray();
            }, () =>
            {
                switch (progress_)
                {
                    case Progress.Block:
                        return "*フォロー！";
                }

                return "*レシーブしよう";
            }, (ball, skill) =>
            {
                // Extra stamina loss is how far the ball's attack power exceeds the skill's power,
                // floored at 0. Example: AttackPower 30, Power 20 costs 10 on top of the skill
                // cost; Power 40 costs nothing extra.
                return Mathf.Max(0, ball.AttackPower - skill.Power);
            }, (unit, ball, skill, success) =>
            {
                ball.reseve(skill, unit, success);
                if (success)
                {
                    progress_ = Progress.Toss;
                    return unitList_
                        .Where(a => a.Team == unit.Team)
                        .First(a => a.Pos == Position.Setter)
                        ;
                }
                else
                {
                    progress_ = Progress.ScorePoint;
                    return null;
                }
            });

        }
        // トス
        IEnumerator playToss()
        {
            return playAction((unit) =>
            {
                // The toss offers both Buff and Support skills, and the chosen type decides the
                // route in the callback below.
                return 
                    unit.CurrentPos.skills.Where(a => (Skill.SkillType.Buff == a.Type) || (Skill.SkillType.Support == a.Type)).ToArray();
            }, () =>
            {
                return "*バフを掛けよう！";
            }, (ball, skill) =>
            {
                return 0;
            }, (unit, ball, skill, success) =>
            {
                // A Buff goes straight to the opponent's attacker blocking, skipping the Attak
                // step; a Support passes to the setter's own attacker for Attak. Failure of either
                // falls through to ScorePoint.
                if (Skill.SkillType.Buff == skill.Type)
                {
                    ball.attack(skill, unit, success);
                    if (success)
                    {
                        progress_ = Progress.Block;
                        return unitList_
                            .Where(a => a.Team != currentActionUnit_.Team)
                            .First(a => a.Pos == Position.Attaker)
                            ;
                    }
                }
                else
                {
                    ball.support(skill, unit, success);
                    if (success)
                    {
                        progress_ = Progress.Attak;
                        return unitList_
                            .Where(a => a.Team == currentActionUnit_.Team)
                            .First(a => a.Pos == Position.Attaker)
                            ;
                    }
                }
                // Reached only when the chosen skill failed, whichever type it was.
                progress_ = Progress.ScorePoint;                    
                return null;
            });

        }
        // アタック
        IEnumerator playAttack()
        {
            return playAction((unit) =>
            {
                return unit.CurrentPos.skills.Where(a => a.Type == Skill.SkillType.Attack).ToArray();
            }, () =>
            {
                return "*攻撃！";
            }, (ball, skill) =>
            {
                return 0;
            }, (unit, ball, skill, success) =>
            {
                // A successful attack is met by the opposing team's Attaker-position unit in the
                // Block step.
                ball.attack(skill, unit, success);
                if (success)
                {
                    progress_ = Progress.Block;
                    return unitList_
                        .Where(a => a.Team != currentActionUnit_.Team)
                        .First(a => a.Pos == Position.Attaker)
                        ;
                }
                else
                {
                    progress_ = Progress.ScorePoint;
                    return null;
                }
            });
        }
        // ブロック
        IEnumerator playBlock()
        {
            return playAction((unit) =>
            {
                return unit.CurrentPos.skills.Where(a => a.Type == Skill.SkillType.Defence).ToArray();
            }, () =>
            {
                return "*ブロック！";
            }, (ball, skill) =>
            {
                return 0;
            }, (unit, ball, skill, success) =>
            {
                // A successful block then rolls for reflection: a reflected ball goes to the
                // attacking team's receiver, while a plain block leaves the blocker's own receiver
                // to play it. A failed block still updates the ball and ends the rally.
                if (success)
                {
                    if (isReflectSuccess(skill, ball))
                    {
                        ball.refrect(skill, unit, success);
                        progress_ = Progress.Receve;
                        return unitList_
                            .Where(a => a.Team != unit.Team)
                            .First(a => a.Pos == Position.Recever)
                            ;
                    }
                    else
                    {
                        ball.block(skill, unit, success);
                        progress_ = Progress.Receve;
                        return unitList_
                            .Where(a => a.Team == unit.Team)
                            .First(a => a.Pos == Position.Recever)
                            ;

                    }
                }
                else
                {
                    ball.block(skill, unit, success);
                    progress_ = Progress.ScorePoint;
                    return null;
                }
            });
        }

        /// <summary>
        /// Shared body of every play step: promotes nextActionUnit_ to current, gets a skill
        /// choice, rolls success, spends stamina, snapshots the ball, then lets onUpdate change the
        /// ball and progress_ and return the next actor (null when the rally ends). The last
        /// yielded value is the success flag.
        /// </summary>
        IEnumerator playAction(
              Func<Unit, Skill[]> getSkills
            , Func<string> getTitle
            , Func<Ball, Skill, int> getDamage
            , Func<Unit, Ball, Skill, bool, Unit> onUpdate
        )
        {
            bool success = false;
            Skill skill = null;

            if (null != nextActionUnit_)
            {
                currentActionUnit_ = nextActionUnit_;
            }

            // getSkills must return at least one skill, since the chosen index is used directly on
            // this array.
            Skill[] skills = getSkills(currentActionUnit_);
            int skilIdx = 0;
            if (Team.Self == currentActionUnit_.Team)
            {
                // Names and cost/detail texts are built from the same array in the same order, so
                // the returned button index maps straight back to skills.
                IEnumerator selector = showSelectButton(getTitle(), skills.Select(a => a.Name).ToArray(), skills.Select(a => string.Format("COST:{0}\n{1}", a.Cost, a.Detail)).ToArray());
                while (selector.MoveNext())
                {
                    yield return selector.Current;
                }
                // The forwarding loop passes every wait frame to the caller; once the selector
                // ends, its Current still holds the last yielded value, the boxed selected index.
                skilIdx = (int)selector.Current;
            }
            else
            {
                // The int overload excludes the upper bound, so every skill has an equal chance.
                skilIdx = UnityEngine.Random.RandomRange(0, skills.Length);
            }

            skill = skills[skilIdx];
            success = isSkillSuccess(currentActionUnit_, skill, currentBall_);
            // Cost and damage are both spent whether or not the skill succeeded, cost first.
            currentActionUnit_.outgoStamina(skill.Cost);
            currentActionUnit_.outgoStamina(getDamage(currentBall_, skill));
            // The snapshot comes before onUpdate, so preBall_ holds the ball as it was when this
            // action started.
            preBall_.copy(currentBall_);
            nextActionUnit_ = onUpdate(currentActionUnit_, currentBall_, skill, success);

            // progressNext forwards this bool to the script before its own final yield.
            yield return success;
        }

        IEnumerator showSelectButton(string title, string[] labels, string[] details)
        {
            // 選択ボタン追加
            for (int idx = 0; idx < labels.Length; ++idx)
            {
                // details must be at least as long as labels; each pair becomes one button.
                overray_.addSelectBtn(labels[idx], details[idx]);
            }
            // 選択ボタン表示
            overray_.showSelectBtn(title);

            // A negative SelectedIdx means nothing is picked yet; yields 0 once per frame until
            // the overlay reports a choice.
            while (0 > overray_.SelectedIdx)
            {
                yield return 0;
            }
            overray_.hideSelectBtn();
            yield return overray_.SelectedIdx;

        }

        protected override void bind(ref FunctionUtil.FunctionBinder binder)
        {
            // Script names are this prefix plus the method name, so changing a string changes the
            // function name scripts must call.
            const string BINDER_PREFIX = "volleyball_";

            base.bind(ref binder);
            binder.bindSA(BINDER_PREFIX + "setupGame", new FunctionBinder.Proxy03.FType(setupGame));
            binder.bind(BINDER_PREFIX + "progressReset", new FunctionBinder.Proxy00.FType(progressReset));
            binder.bindSAE(BINDER_PREFIX + "progressNext", new FunctionBinder.Proxy10E.FType(progressNext));

            binder.bindSA(BINDER_PREFIX + "getScorePoint", new FunctionBinder.Proxy11.FType(getScorePoint));
            binder.bindSA(BINDER_PREFIX + "getScoreSet", new FunctionBinder.Proxy11.FType(getScoreSet));
            binder.bindSA(BINDER_PREFIX + "getServeRightIsSelf", new FunctionBinder.Proxy10.FType(getServeRightIsSelf));
            binder.bindSA(BINDER_PREFIX + "IsDeuce", new FunctionBinder.Proxy10.FType(IsDeuce));

            binder.bindSA(BINDER_PREFIX + "getCurrentUnitStatus", new FunctionBinder.Proxy11.FType(getCurrentUnitStatus));
            binder.bindSA(BINDER_PREFIX + "getNextUnitStatus", new FunctionBinder.Proxy11.FType(getNextUnitStatus));
            binder.bindSA(BINDER_PREFIX + "getPreUnitStatus", new FunctionBinder.Proxy11.FType(getPreUnitStatus));
            binder.bindSA(BINDER_PREFIX + "getUnitStatus", new FunctionBinder.Proxy12.FType(getUnitStatus));

            binder.bindSA(BINDER_PREFIX + "getCurrentBallStatus", new FunctionBinder.Proxy11.FType(getCurrentBallStatus));
            binder.bindSA(BINDER_PREFIX + "getPreBallStatus", new FunctionBinder.Proxy11.FType(getPreBallStatus));

            binder.bind(BINDER_PREFIX + "removeAllTmpParam", new FunctionBinder.Proxy00.FType(removeAllTmpParam));
            binder.bind(BINDER_PREFIX + "removeAllTmpSkill", new FunctionBinder.Proxy00.FType(removeAllTmpSkill));
            binder.bindSA(BINDER_PREFIX + "setTmpParam", new FunctionBinder.Proxy02.FType(setTmpParam));
            binder.bindSA(BINDER_PREFIX + "setTmpSkill", new FunctionBinder.Proxy02.FType(setTmpSkill));


            binder.bindSA(BINDER_PREFIX + "setupUnitParam", new FunctionBinder.Proxy01.FType(setupUnitParam));
            binder.bind(BINDER_PREFIX + "printUnitParamKey", new FunctionBinder.Proxy00.FType(printUnitParamKey));


            binder.bindSA(BINDER_PREFIX + "setupSkillParam", new FunctionBinder.Proxy01.FType(setupSkillParam));
            binder.bind(BINDER_PREFIX + "printSkillParamKey", new FunctionBinder.Proxy00.FType(printSkillParamKey));
        }

        void setupGame(ScrArg setNum, ScrArg maxPoint, ScrArg useDeuce)
        {
            // Passes the set count, point limit and deuce flag straight to status_; gameSet and
            // postRalleySetting read these limits back.
            status_.setup(setNum.I32, maxPoint.I32, useDeuce.Bool);
        }
        void progressReset()
        {
            // The next progressNext call runs gameInit; -1 is the same index progressNext passes
            // when there is no acting unit.
            progress_ = Progress.Init;
            overray_.refreshUI(status_, unitList_, -1);
        }
        /// <summary>
        /// Runs exactly one step per call. preActionUnit_ and nowProgress are captured before the
        /// step, so afterwards they describe the actor and step that just ran. Example: called at
        /// Serve, it forwards the button waits and success flag, then yields 3.
        /// </summary>
        IEnumerator progressNext()
        {
            overray_.refreshUI(status_, unitList_, (null == currentActionUnit_) ? -1 : currentActionUnit_.index);
            preActionUnit_ = currentActionUnit_;
            Progress nowProgress = progress_;
            IEnumerator ator = null;
            switch (progress_)
            {
                case Progress.Init:
                    gameInit();
                    break;
                case Progress.StandbyServe:
                    preRalleySetting();
                    break;
                case Progress.Serve:
                    ator = playServe();
                    break;
                case Progress.Receve:
                    ator = playReceve();
                    break;
                case Progress.Toss:
                    ator = playToss();
                    break;
                case Progress.Attak:
                    ator = playAttack();
                    break;
                case Progress.Block:
                    ator = playBlock();
                    break;
                case Progress.ScorePoint:
                    postRalleySetting();
                    break;
                case Progress.ScoreSet:
                    gameSet();
                    break;
                case Progress.Result:
                    // Result only moves to Finish; Finish does nothing, so later calls just
                    // refresh the UI and yield its value.
                    progress_ = Progress.Finish;
                    break;
                case Progress.Finish:
                    break;
            }

            // Non-play steps leave ator null, so this loop is skipped for them.
            while (null != ator && ator.MoveNext())
            {
                yield return ator.Current;
            }


            overray_.refreshUI(status_, unitList_, (null == currentActionUnit_) ? -1 : currentActionUnit_.index);
            yield return (int)nowProgress;
        }
        ScrArg getScorePoint(ScrArg argIsSelf)
        {
            return ScrArg.ret(argIsSelf.Bool ? status_.ScoreSelf.point : status_.ScoreOpponent.point);
        }
        ScrArg getScoreSet(ScrArg argIsSelf)
        {
            return ScrArg.ret(argIsSelf.Bool ? status_.ScoreSelf.set : status_.ScoreOpponent.set);
        }
        ScrArg getServeRightIsSelf()
        {
            return ScrArg.ret(Team.Self == status_.ServeRight);
        }
        ScrArg IsDeuce()
        {
            return ScrArg.ret(status_.IsDeuce);
        }

        ScrArg getCurrentUnitStatus(ScrArg argKey)
        {
            // With no unit, the status getters return a long 0 instead of failing; keys are hashed
            // with Util.convArgtoHash the same way setTmpParam hashes them.
            if (null == currentActionUnit_)
            {
                return ScrArg.ret((long)0);
            }
            return currentActionUnit_.getParam(Util.convArgtoHash(argKey));
        }
        ScrArg getNextUnitStatus(ScrArg argKey)
        {
            if (null == nextActionUnit_)
            {
                return ScrArg.ret((long)0);
            }
            return nextActionUnit_.getParam(Util.convArgtoHash(argKey));
        }
        ScrArg getPreUnitStatus(ScrArg argKey)
        {
            if (null == preActionUnit_)
            {
                return ScrArg.ret((long)0);
            }
            return preActionUnit_.getParam(Util.convArgtoHash(argKey));
        }
        ScrArg getUnitStatus(ScrArg argIdx, ScrArg argKey)
        {
            // Only indices 0 to 5 reach a unit; any other index returns a long 0.
            if (0 > argIdx.I32 || unitList_.Length <= argIdx.I32)
            {
                return ScrArg.ret((long)0);
            }
            return unitList_[argIdx.I32].getParam(Util.convArgtoHash(argKey));
        }


        ScrArg getCurrentBallStatus(ScrArg argKey)
        {
            return getBallStatusBase(argKey.Str, currentBall_);
        }
        ScrArg getPreBallStatus(ScrArg argKey)
        {
            return getBallStatusBase(argKey.Str, preBall_);
        }
        ScrArg getBallStatusBase(string key, Ball ball)
        {
            // A null or unknown key returns a long 0; names map to case numbers through a table
            // rebuilt on each call.
            if (null != key)
            {
                Dictionary<string, int> keys = new Dictionary<string, int>()
                {
                    { "skillName", 0 },
                    { "skillType", 1 },
                    { "skillPower", 2 },
                    { "unitName", 3 },
                    { "attackPower", 4 },
                    { "stabilityPower", 5 },
                    { "reflectPower", 6 },
                    { "team", 7 },
                    { "isAlive", 8 },
                    { "isServe", 9 },
                };

                int idx;
                if (keys.TryGetValue(key, out idx))
                {
                    switch (idx)
                    {
                        case 0:
                            return ScrArg.ret(ball.Skill.Name);
                        case 1:
                            return ScrArg.ret((int)(ball.Skill.Type));
                        case 2:
                            return ScrArg.ret(ball.Skill.Power);
                        case 3:
                            return ScrArg.ret(ball.UnitName);
                        case 4:
                            return ScrArg.ret(ball.AttackPower);
                        case 5:
                            return ScrArg.ret(ball.StabilityPower );
                        case 6:
                            return ScrArg.ret(ball.ReflectPower);
                        case 7:
                            return ScrArg.ret((int)(ball.Team));
                        case 8:
                            return ScrArg.ret(ball.IsAlive);
                        case 9:
                            return ScrArg.ret(ball.IsServe);
                    }
                }
            }
            return ScrArg.ret((long)0);

        }


        /// <summary>
        /// tmpParamを削除
        /// </summary>
        void removeAllTmpParam()
        {
            // Units and skills are built from every staged entry, so clear between builds to keep
            // one build's params from carrying over.
            tmpParams_.Clear();
        }
        /// <summary>
        /// tmpSkillを削除
        /// </summary>
        void removeAllTmpSkill()
        {
            tmpSkills_.Clear();
        }

        class Tmp
        {
            public enum Type
            {
                I,
                F,
                S,
            }

            public readonly Type t;
            public readonly int i;
            public readonly float f;
            public readonly string s;
            public Tmp(ScrArg arg)
            {
                switch (arg.ArgType)
                {
                    case ScrArg.Type.TypeInt:
                        this.i = arg.I32;
                        this.t = Type.I;
                        break;

                    case ScrArg.Type.TypeFloat:
                        this.f = arg.F;
                        this.t = Type.F;
                        break;

                    case ScrArg.Type.TypeStr:
                        this.s = arg.Str;
                        this.t = Type.S;
                        break;
                }
            }
        }
        void setTmpParam(ScrArg argKey, ScrArg argParam)
        {
            // Keys are hashed, and setting the same key again replaces the earlier value.
            tmpParams_[Util.convArgtoHash(argKey)] = new Tmp(argParam);
        }

        void setTmpSkill(ScrArg argPosition, ScrArg argSkillId)
        {
            // An index at or past Count appends a new list at the end, not at that index. Example:
            // with Count 0, a call with position 3 fills list 0, so positions must be staged in
            // order. The skill id must already be registered by setupSkillParam, or the dictionary
            // indexer throws.
            int argIdx = argPosition.I32;
            if (tmpSkills_.Count <= argIdx)
            {
                tmpSkills_.Add(new List<Skill>() { skillList_[Util.convArgtoHash(argSkillId)] });
            }
            else
            {
                tmpSkills_[argIdx].Add(skillList_[Util.convArgtoHash(argSkillId)]);
            }
        }

        void setupUnitParam(ScrArg argIdx)
        {
            // Builds a fresh unit from all staged params, gives it one skill array per staged
            // position, and stores it in the slot given by the script; an index outside 0 to 5
            // throws.
            Unit unit = new Unit();

            foreach (var para in tmpParams_)
            {
                switch (para.Value.t)
                {
                    case Tmp.Type.I:
                        unit.setParam(para.Key, para.Value.i);
                        break;

                    case Tmp.Type.F:
                        unit.setParam(para.Key, para.Value.f);
                        break;

                    case Tmp.Type.S:
                        unit.setParam(para.Key, para.Value.s);
                        break;
                }
            }
            // ToArray and ToList build new collections, so later clearing of tmpSkills_ does not
            // empty this unit's skill lists.
            unit.setupSkills(tmpSkills_.Select(a => a.ToArray()).ToList());

            unit.index = argIdx.I32;
            unitList_[argIdx.I32] = unit;
        }
        void printUnitParamKey()
        {
        }

        void setupSkillParam(ScrArg argId)
        {
            // Builds a skill from all staged params and registers it under its hashed id,
            // replacing any skill with the same id.
            Skill skill = new Skill();

            foreach (var para in tmpParams_)
            {
                switch (para.Value.t)
                {
                    case Tmp.Type.I:
                        skill.setParam(para.Key, para.Value.i);
                        break;

                    case Tmp.Type.F:
                        skill.setParam(para.Key, para.Value.f);
                        break;

                    case Tmp.Type.S:
                        skill.setParam(para.Key, para.Value.s);
                        break;
                }
            }
            skillList_[Util.convArgtoHash(argId)] = skill;
        }
        void printSkillParamKey()
        {
        }

    }
}
