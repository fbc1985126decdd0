// The host's prefab data for the battle room beyond a blank placeholder: the room page's chat panel, a field of the
// abstract chat type that a blank prefab leaves unset (the free-input chat, the first of its kinds), and the multi page's
// window bundles. The tests of the room provide it the same way.
using UnityEngine;
using BattleRoom = Pages.Frame.BattleRoom;

namespace Host
{
    public static class RoomPrefab
    {
        public static void Provide()
        {
            var prefab = (GameObject)Resources.Load("pages/" + BattleRoom.MainPage.PrefabName, typeof(GameObject));
            var chat = HomePrefab.part<BattleRoom.Chat.FreeInputChat.Root>(prefab, "chat_");
            HomePrefab.set(prefab.GetComponent<BattleRoom.MainPage>(), "chat_", chat);
            AssetBundle.Provide(BattleRoom.MainPage.PrefabName, prefab);
            // The multi page's windows (the room list, the room id search) load their bundles from the app's files: blank.
            HomePrefab.AppBundles("RoomListWindow", "QuestIDSearchWin");
        }
    }
}
