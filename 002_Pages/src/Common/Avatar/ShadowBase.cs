/*
 * Abstract base for shadow components; each subclass defines how an alpha value is applied.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

namespace Common.Avatar
{
    public abstract class ShadowBase : MonoBehaviourEx
    {
        public abstract void setAlpha(float alpha);
    }
}
