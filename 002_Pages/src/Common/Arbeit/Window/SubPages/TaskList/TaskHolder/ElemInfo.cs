/*
 * Holds the view state of one task: fixed data read from the task tables, the selection flags, and
 * an array of assignment slots where 0 marks an empty slot. assign and unassignByIdx keep the
 * filled slots packed at the front. They also keep AptScore equal to the sum of checkCharaApt over
 * all assigned characters, with goodCharaApt marking each slot whose character scored above zero.
 * reset rebuilds the slots from the task's saved unit ids, and the constructor runs it once.
 */
using System.Collections.Generic;
using STATE = UserData.ArbeitData.TaskData.StatusType;
using ADT = UserData.ArbeitData.TaskData;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder
{
    public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
    {
        readonly string spriteName_;
        public readonly uint infoId;
        public readonly ADT data;
        public bool isEditable;

        public readonly uint[] assignedChara;
        public readonly bool[] goodCharaApt;
        public readonly string name;
        public readonly uint[] aptitudes;
        public readonly long goodScoreBorder;
        public readonly long vGoodScoreBorder;

        public int AptScore { get; private set; }

        public ElemInfo(ADT data)
        {
            this.data = data;

            this.infoId = data.infoId;

            var tbl = Singleton<Arbeit_TaskTableAccessor>.Instance;

            // The slot count comes from the task table; every slot starts empty (0).
            assignedChara = new uint[(int)tbl.getAssignCount(infoId)];
            goodCharaApt = new bool[assignedChara.Length];

            name = Configs.getMessageStr(tbl.getName(infoId));
            aptitudes = tbl.getAptitudes(infoId).toArray();
            goodScoreBorder = tbl.getRequiredScoreForSuccess (infoId);
            vGoodScoreBorder = tbl.getRequiredScoreForGreatSuccess (infoId);

            spriteName_ = tbl.getIcon(infoId);

            reset ();
        }

        public override string SpriteName { get { return spriteName_; } }

        public override string SpriteABName { get { return spriteName_; } }

        public override uint CatId { get { return 0; } }

        //========================================

        public bool assign(uint charaId)
        {
            // Fills the first empty slot; returns false when every slot is taken, so extra ids are
            // dropped.
            for (var i=0; i<assignedChara.Length; ++i) {
                if (assignedChara[i] != 0) continue;
                assignedChara[i] = charaId;
                var score = checkCharaApt (charaId);
                // A character counts as a good fit when any of its aptitudes matches one of the
                // task's.
                goodCharaApt[i] = (score != 0);
                AptScore += score;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the removed character id, or 0 if the slot was already empty.
        /// </summary>
        public uint unassignByIdx(int idx)
        {
            if (assignedChara[idx] == 0) {
                return 0;
            }

            var charaId = assignedChara[idx];

            var score = checkCharaApt (charaId);
            AptScore -= score;

            assignedChara[idx] = 0;
            goodCharaApt[idx] = false;

            // Later slots shift one place forward so the filled slots stay contiguous; e.g.
            // [5,7,9] with idx 0 becomes [7,9,0].
            for (var j=idx; j<assignedChara.Length-1; ++j) {
                assignedChara[j] = assignedChara[j+1];
                assignedChara[j+1] = 0;

                goodCharaApt[j] = goodCharaApt[j+1];
                goodCharaApt[j+1] = false;
            }

            return charaId;
        }

        /// <summary>
        /// Removes only the first slot that holds charaId.
        /// </summary>
        public void unassign(uint charaId)
        {
            for (var i=0; i<assignedChara.Length; ++i) {
                if (assignedChara [i] != charaId) continue;
                unassignByIdx (i);
                break;
            }
        }

        public void reset() {
            AptScore = 0;

            for (var i=0; i<assignedChara.Length; ++i) 
            {
                assignedChara [i] = 0;
                goodCharaApt [i] = false;
            }

            // Saved units are re-assigned in order, so they fill the slots from the front.
            if (data.AssignedUnitIds != null)
            {
                foreach (var x in data.AssignedUnitIds)
                {
                    assign (x);
                }
            }
        }

        /// <summary>
        /// Sums the task point of each character aptitude that appears in the task's aptitudes;
        /// e.g. character aptitudes {3,5} against task aptitudes {5,8} give the point of 5.
        /// </summary>
        public int checkCharaApt(uint charaId)
        {
            var tbl = Singleton<Arbeit_AptitudeTableAccessor>.Instance;
            var charaApt = Singleton<Arbeit_Chara_AptitudeTableAccessor>.Instance.getAptitudes(charaId);
            var score = 0;
            foreach (var x in (IEnumerable<uint>)charaApt) {
                foreach (var a in aptitudes) {
                    if (x != a) continue;

                    score += tbl.getTaskPoint(x);
                }
            }
            return score;
        }
    }
}
