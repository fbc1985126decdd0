// The host's prefab data for the battle room beyond a blank placeholder: the room page's chat panel, a field of the
// abstract chat type that a blank prefab leaves unset (the free-input chat, the first of its kinds). The tests of the room
// provide it the same way.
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
            typeof(BattleRoom.MainPage).GetField("chat_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(prefab.GetComponent<BattleRoom.MainPage>(), chat);
            AssetBundle.Provide(BattleRoom.MainPage.PrefabName, prefab);
        }
    }
}
