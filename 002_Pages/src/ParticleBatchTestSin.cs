using UnityEngine;

/// <summary>
/// パーティクルバッチテスト.
/// </summary>
public class ParticleBatchTestSin : MonoBehaviour
{
    [SerializeField]
    private GameObject target_ = null;

    private int frameCount_ = 0;

    // Use this for initialization
    private void Start ()
    {
    }
    
    // Update is called once per frame
    private void Update ()
    {
        var p = target_.transform.localPosition;
        // One full sine period every 8 frames, with an amplitude of 0.05, so the speed depends on
        // frame rate.
        p.y = Mathf.Sin((2 * Mathf.PI) * (frameCount_ / 8.0f)) * 0.05f;
        target_.transform.localPosition = p;
        // The counter is never reset; after a very long run its precision is lost when it is
        // divided as a float.
        frameCount_++;
    }
}
