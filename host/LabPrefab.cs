// The host's prefab data for the laboratory beyond a blank placeholder: the stage its sub-page root plays the laboratory's
// script on has the "bg" node that the background hangs under (SubPageRoot.playScript). The tests of the laboratory
// provide it the same way.
using UnityEngine;
using Laboratory = Pages.Frame.Laboratory;

namespace Host
{
    public static class LabPrefab
    {
        public static void Provide()
        {
            var prefab = (GameObject)Resources.Load("pages/" + Laboratory.MainPage.PrefabName, typeof(GameObject));
            var root = HomePrefab.part<Laboratory.SubPageRoot>(prefab, "subPageRoot_");
            var stage = (GameObject)Resources.Load("pages/stagePrefab_", typeof(GameObject));
            stage.GetComponent<PageCommon.TheaterStage>();
            var bg = (GameObject)Resources.Load("pages/bg", typeof(GameObject));
            bg.GetComponent<PageCommon.ScenarioNode>();
            bg.transform.SetParent(stage.transform, false);
            HomePrefab.set(root, "stagePrefab_", stage.GetComponent<PageCommon.TheaterStage>());
            HomePrefab.set(prefab.GetComponent<Laboratory.MainPage>(), "subPageRoot_", root);
            AssetBundle.Provide(Laboratory.MainPage.PrefabName, prefab);
        }
    }
}
