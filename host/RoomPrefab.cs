// The host's prefab data for the battle room beyond a blank placeholder: the room page's chat panel, a field of the
// abstract chat type that a blank prefab leaves unset (the free-input chat, the first of its kinds, or the stamp chat), its
// members' list laid out with each row's kick button, the multi page's window bundles, the room list's matching buttons and
// its list, the invite window's list, the battle UI's places for the other members' buttons. The tests of the room provide it the same way.
using System.Linq;
using UnityEngine;
using BattleRoom = Pages.Frame.BattleRoom;

namespace Host
{
    public static class RoomPrefab
    {
        public static void Provide(bool stamps = false)
        {
            var prefab = (GameObject)Resources.Load("pages/" + BattleRoom.MainPage.PrefabName, typeof(GameObject));
            if (stamps) StampChat(prefab);
            else FreeChat(prefab);
            // The members' list, laid out as the host's lists are (a touch reaches the row touched); a row's kick button (shown on
            // a member still not ready at the ready check's timeout) is a part of the row.
            var members = StoryPrefab.holder<BattleRoom.PlayerList.ScrollHolder, BattleRoom.PlayerList.Elem>(prefab, BattleRoom.MainPage.PrefabName, "elementPrefab_", "list_");
            HomePrefab.set(prefab.GetComponent<BattleRoom.MainPage>(), "list_", members);
            var member = ((GameObject)Resources.Load("pages/" + BattleRoom.MainPage.PrefabName + "/elementPrefab_", typeof(GameObject))).GetComponent<BattleRoom.PlayerList.Elem>();
            HomePrefab.set(member, "kickBtn_", HomePrefab.part<UI.UIFlipButton>(member.gameObject, BattleRoom.MainPage.PrefabName + "/kickBtn_"));
            // A member's name is in the part a member's row shows (an invite row hides it).
            var user = HomePrefab.part<RectTransform>(member.gameObject, BattleRoom.MainPage.PrefabName + "/userBase_").gameObject;
            HomePrefab.set(member, "userBase_", user);
            HomePrefab.set(member, "name_", HomePrefab.part<UI.UITextEx>(user, BattleRoom.MainPage.PrefabName + "/name_"));
            AssetBundle.Provide(BattleRoom.MainPage.PrefabName, prefab);
            // The update top's chapter list: an element takes its body (the chapter lists' own) from a nested prefab.
            StoryPrefab.list<Pages.Frame.QuestTop.SubPages.UpdateTop.Main, Pages.Frame.QuestTop.SubPages.UpdateTop.Holder.ScrollHolder, Pages.Frame.QuestTop.SubPages.UpdateTop.Holder.Elem>("QuestSubPageUpdateTop", "elementPrefab_");
            var chapter = (GameObject)Resources.Load("pages/QuestSubPageUpdateTop/elementPrefab_", typeof(GameObject));
            var nest = HomePrefab.part<Core.PrefabNest.PrefabNest>(chapter, "QuestSubPageUpdateTop/bodyPN_");
            HomePrefab.set(nest, "prefab_", ((GameObject)Resources.Load("pages/QuestSubPageUpdateTop/body", typeof(GameObject))).GetComponent<Pages.Frame.QuestTop.SubPages.FestaChapList.Holder.ElemBody>().gameObject);
            HomePrefab.set(chapter.GetComponent<Pages.Frame.QuestTop.SubPages.UpdateTop.Holder.Elem>(), "bodyPN_", nest);
            // The multi page's windows (the room list, the room id search) load their bundles from the app's files: blank.
            HomePrefab.AppBundles("RoomListWindow", "QuestIDSearchWin");
            // The room list's matching buttons (random join, create) are inside the root it shows for a section's list only.
            var list = ((RectTransform)Resources.Load("pages/RoomListWindow", typeof(RectTransform))).gameObject;
            var matching = HomePrefab.part<RectTransform>(list, "matchingBtnRoot_").gameObject;
            HomePrefab.set(list.GetComponent<Common.RoomListWin.Body>(), "matchingBtnRoot_", matching);
            foreach (var name in new[] { "randomMatchButton_", "createRoomButton_" })
                HomePrefab.set(list.GetComponent<Common.RoomListWin.Body>(), name, HomePrefab.part<UI.UIButtonEx>(matching, name));
            HomePrefab.set(list.GetComponent<Common.RoomListWin.Body>(), "holder_", StoryPrefab.holder<Common.RoomListWin.Holder.ScrollHolder, Common.RoomListWin.Holder.Elem>(list, "RoomListWindow", "elementPrefab_"));
            AssetBundle.Provide("RoomListWindow", list);
            // The invite window (the room list's invite row opens it), a blank bundle of the app's files too, with its list of users.
            HomePrefab.AppBundles("InviteFullWindow");
            var invite = ((RectTransform)Resources.Load("pages/InviteFullWindow", typeof(RectTransform))).gameObject;
            HomePrefab.set(invite.GetComponent<BattleRoom.InviteWin.Body>(), "holder_", StoryPrefab.holder<BattleRoom.InviteWin.Holder.ScrollHolder, BattleRoom.InviteWin.Holder.Elem>(invite, "InviteFullWindow", "elemPrefab_"));
            // A row's follow icon: a sprite for each follow state.
            var invitee = ((GameObject)Resources.Load("pages/InviteFullWindow/elemPrefab_", typeof(GameObject))).GetComponent<BattleRoom.InviteWin.Holder.Elem>();
            HomePrefab.set(invitee, "followStateSprites_", System.Enum.GetNames(typeof(BattleRoom.InviteWin.Holder.ElemInfo.FollowState)).Select(n => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray());
            // Its two attack attribute icons.
            ConfigPrefab.AttrIcons(invitee, invitee.gameObject, "InviteFullWindow/elemPrefab_");
            AssetBundle.Provide("InviteFullWindow", invite);
            // A room's battle shows a reserve button for each other member in the battle UI's unit icons: three places.
            var ui = ((RectTransform)Resources.Load("scenes/" + typeof(BattleUI.BattleUICtrl).FullName, typeof(RectTransform))).gameObject;
            var icons = new BattleUI.UnitIcons.Manager();
            HomePrefab.set(icons, "onRoot_", Enumerable.Range(0, 3).Select(i => HomePrefab.part<RectTransform>(HomePrefab.part<RectTransform>(ui, "onRoots").gameObject, "onRoot" + i)).ToArray());
            HomePrefab.set(icons, "offRoot_", new RectTransform[0]);
            // The button: its bar and the clips its animator's states are named after.
            var button = ((GameObject)Resources.Load("pages/onPrefab_", typeof(GameObject))).GetComponent<BattleUI.UnitIcons.BtnReserveOnline>();
            HomePrefab.set(button, "bar_", HomePrefab.part<BattleUI.BarAnim>(button.gameObject, "onPrefab_/bar_"));
            foreach (var clip in new[] { "aliveClip_", "deadClip_" }) HomePrefab.set(button, clip, new AnimationClip { name = clip });
            // Its status icons: a row of four places, as the battle UI's own.
            var status = HomePrefab.part<BattleUI.UIStatusIconCtrl>(button.gameObject, "onPrefab_/iconCtrl_");
            var row = HomePrefab.part<BattleUI.Sprites.Root>(status.gameObject, "onPrefab_/iconCtrl_/root_");
            HomePrefab.set(row, "images_", Enumerable.Range(0, 4).Select(i => HomePrefab.part<UI.UIImageEx>(row.gameObject, "onPrefab_/status" + i)).ToArray());
            HomePrefab.set(status, "root_", row);
            HomePrefab.set(button, "iconCtrl_", status);
            HomePrefab.set(icons, "onPrefab_", button);
            HomePrefab.set(ui.GetComponent<BattleUI.BattleUICtrl>(), "unitIcons_", icons);
        }

        static void FreeChat(GameObject prefab)
        {
            var chat = HomePrefab.part<BattleRoom.Chat.FreeInputChat.Root>(prefab, "chat_");
            HomePrefab.set(prefab.GetComponent<BattleRoom.MainPage>(), "chat_", chat);
            // Its input area shows once the chat is opened.
            var input = HomePrefab.part<BattleRoom.Chat.FreeInputChat.InputArea>(chat.gameObject, "inputArea_");
            input.gameObject.SetActive(false);
            HomePrefab.set(chat, "inputArea_", input);
        }

        // The stamp chat: a balloon and its place for each of the room's four members.
        static void StampChat(GameObject prefab)
        {
            var chat = HomePrefab.part<BattleRoom.Chat.StampChat.Root>(prefab, "chat_");
            HomePrefab.set(prefab.GetComponent<BattleRoom.MainPage>(), "chat_", chat);
            HomePrefab.set(chat, "balloon_", Enumerable.Range(0, 4).Select(i => HomePrefab.part<BattleRoom.Chat.StampChat.Balloon>(chat.gameObject, "balloon" + i)).ToArray());
            HomePrefab.set(chat, "node_", Enumerable.Range(0, 4).Select(i => HomePrefab.part<RectTransform>(chat.gameObject, "node" + i)).ToArray());
        }
    }
}
