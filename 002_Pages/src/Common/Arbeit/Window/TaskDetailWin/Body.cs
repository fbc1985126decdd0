/*
 * Window with the details of one task: icon, name, description, required aptitudes, a line for
 * each assigned character and the flavor text of each combo those characters form. create opens
 * the window through SimpleWindow. Once it is loaded, setup fills every field from the tables and
 * the given ElemInfo and wires the close button.
 */
using System;
using System.Linq;
using System.Text;
using Common.Arbeit.Window.SubPages.TaskList.TaskHolder;
using Sub.UI.SimpleWindow;
using FadeIn = Sub.UI.SimpleWindow.FadingObject.FadeInAnim;
using FadeOut = Sub.UI.SimpleWindow.FadingObject.FadeOutAnim;
using TexClusterForImage;
using UI;
using UnityEngine;

namespace Common.Arbeit.Window.TaskDetailWin
{
    [AddComponentMenu("Common/Arbeit/Window/TaskDetailWin")]
    public sealed class Body : SimpleWindow.BodyBase
    {
        [SerializeField]
        ImageWithTexCluster icon_;
        [SerializeField]
        UITextEx name_;
        [SerializeField]
        UITextEx desc_;
        [SerializeField]
        UITextEx aptitude_;
        [SerializeField]
        UITextEx actress_;
        [SerializeField]
        UITextEx hand_;
        [SerializeField]
        UIButtonEx closeBtn_;

        //========================================

        public static void create(ManagerRoot texManager, RectTransform parent, ElemInfo info) {
            // Opens a 690 by 719 window with zoom-out animations in both directions; the callback
            // passed by position closes the window.
            SimpleWindow.create(
                parent,
                "TaskDetailWindow",
                new Vector2(690, 719),
                FadeIn.ZoomOut1,
                FadeOut.ZoomOut1,
                (a) =>
                {
                    a.close(false, null, true);
                },
                onLoaded: (ret) =>
                { 
                    ((Body)ret).setup(texManager, parent, info);
                });
        }

        void setup(ManagerRoot texManager, RectTransform parent, ElemInfo info) {
            icon_.setup(texManager);

            var tbl = Singleton<Arbeit_TaskTableAccessor>.Instance;
            var aptTbl = Singleton<Arbeit_AptitudeTableAccessor>.Instance;
            var prTbl = Singleton<CatalogTableAccessor>.Instance;

            var id = info.infoId;

            icon_.load(tbl.getIcon(id), tbl.getIcon(id));
            name_.text = Configs.getMessageStr(tbl.getName(id));
            desc_.text = Configs.getMessageStr(tbl.getDesc(id));

            // Each aptitude name goes on its own line.
            var aptBuilder = new StringBuilder();
            Array.ForEach(info.aptitudes,
                (x) =>
                {
                    aptBuilder.AppendLine(Configs.getMessageStr(aptTbl.getName(x)));
                });
            aptitude_.text = aptBuilder.ToString();

            // Empty slots (0) are dropped; because slots are packed from the front, index i here
            // still matches slot i of goodCharaApt.
            var charaIds = info.assignedChara.Where(ch => ch != 0).ToArray();

            var charaSttBuilder = new StringBuilder();
            for (var i = 0; i < charaIds.Length; ++i) {
                var charaId = charaIds [i];

                var charaAptTbl = Singleton<Arbeit_Chara_AptitudeTableAccessor>.Instance;
                // A character with a matching aptitude gets the match message and the others get
                // the normal one, appended after the character's name.
                var charaAptMassage = Configs.getMessageStr(info.goodCharaApt[i] ?
                    charaAptTbl.getAptitudeMatchMessage(charaId) :
                    charaAptTbl.getNormalMessage(charaId));

                charaSttBuilder.AppendLine(Configs.getMessageStr(prTbl.@get(charaId).getName()) + charaAptMassage);
            }
            actress_.text = charaSttBuilder.ToString();

            var charaTbl = Singleton<Chara_BaseTableAccessor>.Instance;
            var comboTbl = Singleton<Arbeit_ComboTableAccessor>.Instance;
            // The same combo solving as the combo view, from the actress ids of the assigned
            // characters.
            var handIds = Singleton<Arbeit_ComboTableAccessor>.Instance.solveMatchComboList(
                charaIds.Select (x => charaTbl.getActressId (x)).ToArray());
            var handFlavor = new StringBuilder();
            Array.ForEach(handIds, (hand) => 
                {
                    handFlavor.AppendLine (Configs.getMessageStr (comboTbl.getFlavorText (hand)));
                });
            hand_.text = handFlavor.ToString ();

            closeBtn_.onClick.AddListener(() => this.close(null, false));
        }
    }
}
