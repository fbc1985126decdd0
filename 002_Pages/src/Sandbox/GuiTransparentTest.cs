/*
 * Shows the restart dialog with message "hoge" on start: it has no OK callback and an empty cancel
 * callback.
 */
using UnityEngine;

namespace Sandbox
{
    public class GuiTransparentTest : MonoBehaviour
    {
        [SerializeField]
        private GameRestarterDialog dialog_;

        // Use this for initialization
        void Start()
        {
            this.dialog_.show("hoge"
                ,okCallback: null
                // キャンセル可
                ,cancelCallback: ()=> {}
                );
        }
    }
}
