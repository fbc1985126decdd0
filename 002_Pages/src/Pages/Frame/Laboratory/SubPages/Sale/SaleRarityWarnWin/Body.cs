/*
 * Shows a confirmation window that asks the player to approve a sale, using the shared
 * simple-window framework. The static create call builds the window and passes a callback that
 * receives the body; that callback casts it to this class and wires the two buttons. Confirming
 * runs the caller's action and then closes the window, while the close button only closes it.
 */
using UnityEngine;

using Sub.UI.SimpleWindow;


namespace Pages
{
    namespace Frame
    {
        namespace Laboratory
        {
            namespace SubPages.Sale.SaleRarityWarnWin
            {
                /// <summary>Bodyクラス</summary>
                [AddComponentMenu("Pages/Frame/Laboratory/SubPages/Sale/SaleRarityWarnWin/Body")]
                public sealed class Body : SimpleWindow.BodyBase
                {
                    [SerializeField]
                    UI.UIButtonEx submitButton_ = null;

                    [SerializeField]
                    UI.UIButtonEx closeButton_ = null;

                    /// <summary>生成</summary>
                    public static void create(System.Action onSubmit)
                    {
                        // The size is given in window units, and both fades use the same zoom
                        // animation. The final lambda casts the built body to this class, so the
                        // prefab must carry this component or the cast throws
                        // InvalidCastException.
                        SimpleWindow.create(
                            FramePageController.WindowRoot,
                            "SaleRarityWarnWindow",
                            new Vector2(661.0f, 310.0f),
                            FadingObject.FadeInAnim.ZoomOut1,
                            FadingObject.FadeOutAnim.ZoomOut1,
                            (sw) => sw.close(),
                            false,
                            false,
                            (body) => { var i_body = (Body)body; i_body.setup(onSubmit); }
                        );
                    }

                    void setup(
                        System.Action onSubmit
                    )
                    {

                        // The caller's action runs before close(), so it still sees the window
                        // open. A null onSubmit is skipped, and the window just closes.
                        submitButton_.onClick.AddListener(
                            () =>
                            {
                                onSubmit?.Invoke();

                                close();
                            }
                        );


                        closeButton_.onClick.AddListener(
                            () =>
                            {
                                close();
                            }
                        );

                    }
                }
            }
        }
    }
}
