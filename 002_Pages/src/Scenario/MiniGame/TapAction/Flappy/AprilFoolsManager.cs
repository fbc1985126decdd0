/*
 * Runs an endless side-scrolling course for the flying character. setup creates LENGTH obstacles
 * and items once, reset lays them out from startPosX_, and update scrolls them each frame by
 * scrollSpeed_ times the frame time. An obstacle or item that passes warpPosX_ moves one space
 * behind the last one in the ring, so the same five objects are reused for the whole run. Passing
 * an obstacle scores once. While the character is huge, items stay hidden and passed obstacles
 * count toward its emission.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy
{
    /// <summary>
    /// Normal-mode variant of the flyer: like RaceManager it recycles a ring of LENGTH obstacles and
    /// items, but the course has no goal and runs until the character falls.
    /// </summary>
    public class AprilFoolsManager : ManagerBase
    {
        [SerializeField] private Obstacle obstaclePrefab_ = null;
        [SerializeField] private Data.Obstacle data_ = null;

        private Obstacle[] obstacleArray_;
        private Item[] itemArray_;

        private const int LENGTH = 5;

        public override void setup()
        {
            base.setup();

            scrollSpeed_ = data_.scroll;
            obstacleArray_ = new Obstacle[LENGTH];
            itemArray_ = new Item[LENGTH];
            for (int i = 0; i < LENGTH; i++)
            {
                Obstacle obstacle = Instantiate(obstaclePrefab_, transform);
                obstacle.setup(data_.gap);
                obstacleArray_[i] = obstacle;

                Item item = Instantiate(itemPrefab_, transform);
                item.setActive(false);
                itemArray_[i] = item;
            }
        }

        public override void reset()
        {
            base.reset();
            for (int i = 0; i < LENGTH; i++)
            {
                Obstacle obstacle = obstacleArray_[i];
                // Obstacle i sits at startPosX_ + i * space. With startPosX_ 10 and space 4, they
                // stand at 10, 14, 18, 22 and 26, and each item goes halfway to the next one, e.g.
                // 12 for the first.
                place(obstacle, startPosX_ + i * data_.space, i);

                Item item = itemArray_[i];
                Data.Pattern.Item pItem = getItem();
                item.reset(obstacle.transform.localPosition.x + data_.space / 2f, itemData_.getItemInfo(pItem.name));
                item.setActive(pItem.index == i);
            }
        }

        public override void update()
        {
            float scroll = scrollSpeed_ * Time.deltaTime;

            for (int i = 0; i < LENGTH; i++)
            {
                obstacleUpdate(i, scroll);
                itemUpdate(i, scroll, chara_.IsHuge);
            }
            emission_.update(scroll);
        }

        private void obstacleUpdate(int i, float scroll)
        {
            Obstacle obstacle = obstacleArray_[i];
            obstacle.update(scroll);
            // The IsPassing check keeps an obstacle that is already passed from scoring again on
            // later frames.
            if (!obstacle.IsPassing && obstacle.transform.localPosition.x <= chara_.transform.localPosition.x)
            {
                obstacle.setPassing(true);
                UICtrl.addScore(data_.score);

                if (chara_.IsHuge)
                {
                    chara_.addPassing();
                    if (chara_.IsEmission)
                    {
                        emission_.setPosition(chara_.transform.position);
                        chara_.releaseHuge();
                    }
                }
            }

            if (obstacle.transform.localPosition.x <= warpPosX_)
            {
                // The previous slot wraps from 0 to the last. Slots leave in order, so that slot
                // holds the obstacle furthest right: when slot 0 warps, it lines up after slot 4.
                int preIdx = i != 0 ? i - 1 : obstacleArray_.Length - 1;
                // Index 2 becomes 7. From Index 4 on, the sum wraps by patternLength(); for
                // example, Index 7 with a pattern length of 10 becomes 2.
                int idx = obstacle.Index >= 4 ? (obstacle.Index + LENGTH) % patternLength() : obstacle.Index + LENGTH;
                place(obstacle, obstacleArray_[preIdx].transform.localPosition.x + data_.space, idx);
            }
        }

        private void itemUpdate(int i, float scroll, bool isHuge)
        {
            Item item = itemArray_[i];
            Data.Pattern.Item pItem = getItem();
            int oIdx = obstacleArray_[i].Index;

            item.update(scroll);

            if (isHuge)
            {
                item.setActive(false);
            }

            if (item.transform.localPosition.x <= warpPosX_)
            {
                int preIdx = i != 0 ? i - 1 : itemArray_.Length - 1;
                item.reset(itemArray_[preIdx].transform.localPosition.x + data_.space, itemData_.getItemInfo(pItem.name));
                // An item reappears only when the pattern item points at its slot's obstacle index
                // and the character is not huge.
                item.setActive(!isHuge && pItem.index == oIdx);
            }
        }

        /// <summary>
        /// Puts the obstacle at x with the height of the next name of the pattern.
        /// </summary>
        private void place(Obstacle obstacle, float x, int index)
        {
            obstacle.reset(index);
            obstacle.setPosition(new Vector3(x, data_.getHeight(getName()), 0f));
        }
    }
}
