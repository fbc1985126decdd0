namespace Common.Avatar
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Blinks the face: once started by play, the blink blend shapes close and open every
    /// interval (shortened by Speed) until reset stops it, with the eyes open.
    /// </summary>
    public class AutoWinkProcessor
    {
        private const float INTERVAL_SEC = 3.0f;
        private const float BLINK_SEC = 0.2f;
        private const float WEIGHT_MAX = 100.0f;

        private SkinnedMeshRenderer face_;
        private List<int> blinkShapes_ = new List<int>();
        private bool isPlaying_;
        private float time_;

        public bool Enable { get; set; } = true;

        public float Speed { get; set; } = 1.0f;

        public AutoWinkProcessor(SkinnedMeshRenderer face)
        {
            face_ = face;
            if (null == face || null == face.sharedMesh) return;
            for (int i = 0; i < face.sharedMesh.blendShapeCount; ++i)
            {
                if (face.sharedMesh.GetBlendShapeName(i).ToLower().Contains("blink")) blinkShapes_.Add(i);
            }
        }

        public void play()
        {
            isPlaying_ = true;
            time_ = 0f;
        }

        public void reset()
        {
            isPlaying_ = false;
            time_ = 0f;
            setWeight(0f);
        }

        public void update()
        {
            if (!isPlaying_ || !Enable) return;
            time_ += Time.deltaTime * Speed;
            if (time_ >= INTERVAL_SEC) time_ -= INTERVAL_SEC;
            // The last BLINK_SEC of each interval closes the eyes and opens them again.
            float t = time_ - (INTERVAL_SEC - BLINK_SEC);
            setWeight(t <= 0f ? 0f : WEIGHT_MAX * (1f - Mathf.Abs(2f * t / BLINK_SEC - 1f)));
        }

        private void setWeight(float weight)
        {
            foreach (var i in blinkShapes_) face_.SetBlendShapeWeight(i, weight);
        }
    }
}
