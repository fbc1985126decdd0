/*
 * Runs the checkpoint-race scroller. setup builds a fixed ring of five checkpoints, each with an
 * item half a spacing after it, and reset refills their data from the current pattern. Every
 * update moves them all by the same per-frame scroll, scores a checkpoint once the character's x
 * reaches it, and hides it half a spacing later. A checkpoint at or past warpPosX_ is reused one
 * spacing after its ring predecessor until enemyNum_ hits exactly 0, at which point the goal takes
 * that slot instead.
 */
using System.Linq;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy
{
    public class RaceManager : ManagerBase
    {
        [SerializeField] private Enemy enemyPrefab_ = null;
        [SerializeField] private Data.Enemy data_ = null;
        [SerializeField] private GameObject goal_ = null;
        [SerializeField] private Data.Wave[] raceList_ = null;

        //static
        private static RaceManager instance_g;

        private Enemy[] enemyArray_;
        private Item[] itemArray_;

        /// <summary>
        /// Size of both the checkpoint and the item rings; the index rollover in enemyUpdate uses
        /// the literal 4, which is LENGTH - 1.
        /// </summary>
        private const int LENGTH = 5;
        private bool isGoal_;
        /// <summary>
        /// Checkpoints still to hand out: set to the wave total in setRacePattern and lowered by
        /// one on every getInfo call, including the five made by reset.
        /// </summary>
        private int enemyNum_;


        public static RaceManager Instance { get { return instance_g; } }
        public int EnemyNum { get { return enemyNum_; } }
        public float Space { get { return data_.space; } }

        public float StartPosX { get { return startPosX_; } }


        //implements##########
        public override void setup()
        {
            base.setup();
            instance_g = this;

            scrollSpeed_ = data_.scroll;
            enemyArray_ = new Enemy[LENGTH];
            itemArray_ = new Item[LENGTH];
            // The goal stays hidden until the checkpoint count runs out during a warp.
            goal_.SetActive(false);
            for (int i = 0; i < LENGTH; i++)
            {
                //チェックポイント表示
                Enemy enemy = Instantiate(enemyPrefab_, transform);
                // Checkpoint i starts at startPosX_ + i * space, so with startPosX_ 10 and space 4
                // they sit at 10, 14, 18, 22 and 26.
                enemy.transform.localPosition = new Vector3(startPosX_ + i * data_.space, 0f, 0f);
                enemyArray_[i] = enemy;

                //アイテム表示
                Item item = Instantiate(itemPrefab_, transform);
                // The item sits midway to the next checkpoint, e.g. at 12 for the checkpoint at 10
                // with space 4.
                item.setPosition(new Vector3(enemy.transform.localPosition.x + data_.space / 2f, 0f, 0f));
                item.setActive(false);
                itemArray_[i] = item;
            }
        }

        public override void reset()
        {
            base.reset();
            for (int i = 0; i < LENGTH; i++)
            {
                //チェックポイント初期化
                Enemy enemy = enemyArray_[i];
                // Each reset calls getInfo, so this loop lowers enemyNum_ by five; a wave total of
                // 12 set beforehand leaves 7.
                enemy.reset(startPosX_ + i * data_.space, getInfo(), i);

                //アイテム初期化
                Item item = itemArray_[i];
                item.setActive(false);
                Data.Pattern.Item pItem = getItem();
                item.reset(enemy.transform.localPosition.x + data_.space / 2f, itemData_.getItemInfo(pItem.name));
                // Only the slot whose index equals the pattern item's index shows its item.
                item.setActive(pItem.index == i);
            }
        }
        public override void update()
        {
            float scroll = scrollSpeed_ * Time.deltaTime;

            for (int i = 0; i < LENGTH; i++)
            {
                enemyUpdate(i, scroll);
                itemUpdate(i, scroll, chara_.IsHuge);
            }
            emission_.update(scroll);

            if (goal_.activeSelf)
            {
                // The goal moves by the same scroll as the checkpoints, so it keeps its
                // one-spacing gap behind the last one.
                goal_.transform.localPosition += new Vector3(scroll, 0f, 0f);
            }
        }


        public void setRacePattern(string name)
        {
            // First throws InvalidOperationException when no wave in raceList_ has this name.
            Data.Wave wave = raceList_.First(a => a.name == name);
            setWave(wave);

            isGoal_ = true;
            enemyNum_ = wave.getTotalNum();
        }

        private void enemyUpdate(int i, float scroll)
        {
            Enemy enemy = enemyArray_[i];
            enemy.update(scroll);
            // IsPassing makes this fire once per checkpoint: it adds the score, updates the rank
            // in race mode and counts the pass while the character is huge.
            bool isFlag = !enemy.IsPassing &&
                enemy.transform.localPosition.x <= chara_.transform.localPosition.x;
            if (isFlag && enemy.gameObject.activeSelf)
            {
                enemy.setPassing(true);
                UICtrl.addScore(data_.score);

                if (isGoal_)
                {
                    chara_.updateRank();
                }

                if (chara_.IsHuge)
                {
                    chara_.addPassing();
                }
            }

            if (enemy.gameObject.activeSelf)
            {
                // Hide the checkpoint once the character is half a spacing past it, e.g. a
                // checkpoint at 10 with space 4 is hidden when the character reaches 12; emission
                // also releases the huge state at this point.
                if (enemy.transform.localPosition.x + data_.space / 2f <= chara_.transform.localPosition.x)
                {
                    enemy.gameObject.SetActive(false);
                    if (chara_.IsEmission)
                    {
                        emission_.setPosition(chara_.transform.position);
                        chara_.releaseHuge();
                    }
                }
            }
            // After the goal appears no checkpoint is recycled, so the remaining ones simply
            // scroll on.
            if (goal_.activeSelf) { return; }


            if (enemy.transform.localPosition.x <= warpPosX_)
            {
                // Ring predecessor: slot 0 follows slot 4, so the reused checkpoint lands one
                // spacing after the one currently last in line.
                int preIdx = i != 0 ? i-1 : enemyArray_.Length - 1;

                // If enemyNum_ is already negative, e.g. never set by setRacePattern so reset took
                // it from 0 to -5, this never holds and the ring keeps recycling with no goal.
                if (enemyNum_ == 0)
                {
                    // The goal takes the place the next checkpoint would have had; this checkpoint
                    // is left where it is.
                    float posX = enemyArray_[preIdx].transform.localPosition.x + data_.space;
                    goal_.transform.localPosition = new Vector3(posX, 0f, 0f);
                    goal_.SetActive(true);

                    return;
                }


                // The slot's pattern index advances by LENGTH: index 2 becomes 7, and from index 4
                // up it wraps by patternLength(), so index 6 with a length of 8 gives 11 % 8 = 3.
                int idx = enemy.Index >= 4 ? (enemy.Index + LENGTH) % patternLength() : enemy.Index + LENGTH;
                enemy.reset(enemyArray_[preIdx].transform.localPosition.x + data_.space, getInfo(), idx);
            }
        }
        private void itemUpdate(int i, float scroll, bool isHuge)
        {
            Item item = itemArray_[i];
            Data.Pattern.Item pItem = getItem();
            int eIdx = enemyArray_[i].Index;

            item.update(scroll);

            // Items stay hidden on every frame the character is huge.
            if (chara_.IsHuge)
            {
                item.setActive(false);
            }

            if (item.transform.localPosition.x <= warpPosX_)
            {
                int preIdx = i != 0 ? i - 1 : itemArray_.Length - 1;

                float posX = itemArray_[preIdx].transform.localPosition.x + data_.space;
                item.reset(posX, itemData_.getItemInfo(pItem.name));
                // A recycled item shows only when the pattern item's index equals its checkpoint's
                // index and the character is not huge.
                item.setActive(!isHuge && pItem.index == eIdx);
            }
        }


        private Data.Enemy.Info getInfo()
        {
            string name = getName();
            Data.Enemy.Info info = data_.getInfo(name);
            // Every fetch counts down the checkpoints left in the wave.
            enemyNum_--;
            return info;
        }
    }
}
