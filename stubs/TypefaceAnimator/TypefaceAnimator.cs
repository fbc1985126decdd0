// Stand-in for the TypefaceAnimator text-effect component: keeps its progress and speed; Play shows the text from
// the start, and the next frame's Update ends the animation with the whole text shown.
using UnityEngine;

public class TypefaceAnimator : MonoBehaviour
{
    public float progress = 1.0f;
    public float speed = 5.0f;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        progress = 0.0f;
        isPlaying = true;
    }

    void Update()
    {
        if (isPlaying)
        {
            progress = 1.0f;
            isPlaying = false;
        }
    }
}
