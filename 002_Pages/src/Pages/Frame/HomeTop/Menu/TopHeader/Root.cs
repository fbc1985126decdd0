/*
 * Drives the home top header. setup gives four alert marks (invite, mission, bingo, scenario)
 * their starting counts and hooks each button to the action the caller passes in. update runs per
 * frame: it advances those marks and drives the animator's Visible flag. The invite, mission and
 * bingo actions receive a setter that writes a new count into the matching mark, so whoever
 * handles the tap can refresh the badge. setup must run before update, since it sets each mark's
 * mode.
 */
namespace Pages.Frame.HomeTop.Menu.TopHeader
{
    using System;
    using System.Linq;
    using Common.MiniAlertMark;
    using TexClusterForImage;
    using UI;
    using UnityEngine;
    using WebApi.Decoder;

    /// <summary>ホーム上部のヘッダー：着替え、招待、ミッション、ビンゴのボタンとバナー。</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/TopHeader/Root")]
    public class Root : MonoBehaviourEx
    {
        /// <summary>シナリオのアラート表示情報。</summary>
        public class ScenaAlertInfo
        {
            /// <summary>未読シナリオのある女優。</summary>
            public uint[] unreadActress;

            public ScenaAlertInfo(uint[] unreadActress)
            {
                this.unreadActress = unreadActress;
            }
        }

        #region serialize

        [SerializeField] private Animator anim_ = null;
        [SerializeField] private UIButtonEx dressBtn_ = null;
        [SerializeField] private Handler scenaAlert_ = null;
        [SerializeField] private UIButtonEx inviteBtn_ = null;
        [SerializeField] private Handler inviteAlert_ = null;
        [SerializeField] private UIButtonEx missionBtn_ = null;
        [SerializeField] private Handler missionAlert_ = null;
        [SerializeField] private UIButtonEx bingoBtn_ = null;
        [SerializeField] private Handler bingoAlert_ = null;
        [SerializeField] private UIButtonEx bannerBtn_ = null;
        [SerializeField] private UITextEx festaLbl_ = null;

        #endregion serialize

        /// <summary>
        /// Starts as an empty array so the banner tap handler always has a list to read; setup also
        /// turns a null list into an empty one.
        /// </summary>
        private CommonHomeBannerType[] banners_ = new CommonHomeBannerType[0];
        private Action<uint> onBanner_;

        /// <summary>セットアップする。</summary>
        public void setup(ManagerRoot texMngr, Action onTappedDress,
            int aNumInvite, Action<CommonLobbyType> onJoinInvited,
            int aNumMission, Action<Action<int>> onTappedMission,
            int aNumBingo, Action<Action<int>> onTappedBingo,
            CommonHomeBannerType[] bannerList, Action<uint> onBanner,
            uint[] unreadActress, CommonFestaType fesData)
        {
            // Each mark gets its AlertMark mode before any amount is written to it below.
            this.inviteAlert_.setup(Body.Mode.AlertMark);
            this.missionAlert_.setup(Body.Mode.AlertMark);
            this.bingoAlert_.setup(Body.Mode.AlertMark);
            this.scenaAlert_.setup(Body.Mode.AlertMark);
            this.inviteAlert_.Body.amount = aNumInvite;
            this.missionAlert_.Body.amount = aNumMission;
            this.bingoAlert_.Body.amount = aNumBingo;
            this.setScenaAlertInfo(new ScenaAlertInfo(unreadActress));

            this.dressBtn_.onClick.AddListener(() => onTappedDress());
            this.inviteBtn_.onClick.AddListener(() =>
            {
                Sound.Player.playSE("button_confirm");
                // The invite window gets a setter for the invite badge, so it can change the count
                // after the header has been set up.
                Common.RoomListWin.Body.showInvite(texMngr, onJoinInvited, n => this.inviteAlert_.Body.amount = n);
            });
            this.missionBtn_.onClick.AddListener(() => onTappedMission(n => this.missionAlert_.Body.amount = n));
            this.bingoBtn_.onClick.AddListener(() => onTappedBingo(n => this.bingoAlert_.Body.amount = n));

            // The first banner that has not ended is the one shown; a tap hands its id on.
            this.banners_ = bannerList ?? new CommonHomeBannerType[0];
            this.onBanner_ = onBanner;
            this.bannerBtn_.gameObject.SetActive(this.banners_.Length > 0);
            this.bannerBtn_.onClick.AddListener(() =>
            {
                // Takes the first entry in list order. The result is null when the list is empty,
                // and the tap then does nothing.
                var b = this.banners_.FirstOrDefault();
                if (b != null) { this.onBanner_(StrId.cnv(b.BannerId)); }
            });

            this.festaLbl_.gameObject.SetActive(fesData != null);
        }

        public void setScenaAlertInfo(ScenaAlertInfo info)
        {
            // Counts array entries: a null info or a null array gives 0, and an array of three
            // actress ids gives 3.
            this.scenaAlert_.Body.amount = (info == null || info.unreadActress == null) ? 0 : info.unreadActress.Length;
        }

        public void setBingoVisible(bool b)
        {
            this.bingoBtn_.gameObject.SetActive(b);
        }

        /// <summary>表示を更新。</summary>
        public void update(float dt, bool vis)
        {
            this.inviteAlert_.update(dt);
            this.missionAlert_.update(dt);
            this.bingoAlert_.update(dt);
            this.scenaAlert_.update(dt);
            this.anim_.SetBool(Common.AnimNHash.Visible, vis);
        }
    }
}
