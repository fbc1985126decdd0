/*
 * Holds the shape of a curved path as an asset: x and y curves sampled over curve time, with
 * mirroring flags, read by MoveCurve.
 */
using System;
using UnityEngine;


namespace Defense
{
    /// <summary>
    /// Curve移動用data
    /// </summary>
    [Serializable]
    public sealed class 
    EnemyCurveData : ScriptableObject
    {
        public float duration;
        public AnimationCurve curveX;
        public AnimationCurve curveY;
        public bool invertX;
        public bool invertY;
        public float timeScale = 1f;
        public bool invertXIfRightPosition = true;
    }
}
