/*
 * Pushes the inspector's direction and speed ratios to every model while playing, and scrolls the
 * floor opposite to that direction. This makes the models appear to walk across it.
 */
using UnityEngine;

public class HomeMoveTest : MonoBehaviourEx
{
    [SerializeField]
    private HomeMoveTestModel[] models_;


    [Range(-1.0f,1.0f)]
    [SerializeField]
    private float directionX_;
    [Range(-1.0f,1.0f)]
    [SerializeField]
    private float directionY_;

    [SerializeField]
    private Transform floor_;
    private Animator anim_;

    [SerializeField]
    private float moveRatio_ = 1.0f;
    [Range(1,10)]
    [SerializeField]
    private float frontRatio_ = 1.0f;
    [Range(1,10)]
    [SerializeField]
    private float backRatio_ = 1.0f;


    /// <summary>
    /// Unity calls this when an inspector value changes. Outside play mode it returns early, so
    /// models are only touched at runtime.
    /// </summary>
    void OnValidate()
    {
        if( !Application.isPlaying){
            return;
        }

        foreach (var model in models_) {
            if (model == null) {
                continue;
            }
            // setBlendParam runs before setRatio, so the blend is computed with the ratios stored
            // by the previous call.
            model.setBlendParam(directionX_, directionY_);
            model.setRatio(frontRatio_, backRatio_);
        }
    }




    void Update()
    {
        if (floor_ == null) {
            return;
        }

        var pos = floor_.position;
        // The floor moves against the input direction, scaled per second. With directionX 0.5 and
        // moveRatio 1 it shifts −0.5 units per second on x. Y input drives z.
        pos.x -= directionX_ * moveRatio_ * Time.deltaTime;
        pos.z -= directionY_ * moveRatio_ * Time.deltaTime;
        floor_.position = pos;
    }
}
