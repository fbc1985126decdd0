/*
 * Turns one bingo mission into a square that holds its position, its progress value and whether it
 * is achieved. setAchieved can only switch that flag on, never off.
 */
using WebApi.Decoder;

namespace Pages.Frame.HomeTop.BingoWin.Holder
{
    /// <summary>ビンゴカードの1マス（ミッション）</summary>
    public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
    {
        /// <summary>マスの位置（左上から 1 始まり）</summary>
        public readonly int position;

        public readonly long progressValue;

        /// <summary>達成済みか（報酬の状態が進行中でない）</summary>
        public bool IsAchieved { get; private set; }

        public ElemInfo(CommonBingoMissionType mission)
        {
            position = (int)mission.Position;
            progressValue = mission.ProgressionValue;
            // The status is cast through int into the mission tab's enum. Any value but Re_ward
            // counts as achieved.
            IsAchieved = (Common.MissionWin.MissionTab.MissionRewardStatus)(int)mission.MissionStatus != Common.MissionWin.MissionTab.MissionRewardStatus.Re_ward;
        }

        public void setAchieved()
        {
            IsAchieved = true;
        }
    }
}
