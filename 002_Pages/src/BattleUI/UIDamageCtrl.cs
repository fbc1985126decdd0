/*
 * Owns a pool of UIDamage popups. setup reads three damage-text scales from the battle defines,
 * then builds the pool asynchronously and wires each instance so that releasing it frees it back
 * to the pool. emit takes a free instance, tints it by Type and starts it either at a world point
 * or following a Transform. It then optionally recolours the instance by attribute and scales it
 * by the resist result.
 */
using System;
using UI.NumericText;
using Common;
using Common.AttrTextColor;
using Container;
using UnityEngine;
using UniRx;

namespace BattleUI
{
    [System.Serializable]
    public class UIDamageCtrl
    {
        public enum Type
        {
            Normal = 0,
            Player,
            Critical,
            Recover,
            /// <summary>
            /// Enemy shares Normal's value 0, so both pick colors_[0].
            /// </summary>
            Enemy = Normal,
        }

        [SerializeField] UIDamage prefab_ = null;

        [SerializeField, Header("Normal,Player,Critical,Recover")]
        Color[] colors_ = null;

        [SerializeField] AttrParam attrParam_ = null;

        private const int POOL_CAPACITY = 18;

        private GameObjPool<UIDamage> pool_ = null;

        private float noramlScale_ = 1f;
        private float weaknessScale_ = 2f;
        private float toleranceScale_ = 0.5f;

        //=====================================================
        public UniRx.IObservable<Unit> setup(Transform trans)
        {
            noramlScale_ = Battle.Instance.Defines.getValue("normalDamageScale");
            // The weakness and tolerance scales are relative to the normal one; for example,
            // normal 1.2 with a weakness factor of 2 gives 2.4.
            weaknessScale_ = Battle.Instance.Defines.getValue("weaknessDamageScale") * noramlScale_;
            toleranceScale_ = Battle.Instance.Defines.getValue("toleranceDamageScale") * noramlScale_;
            pool_ = new GameObjPool<UIDamage>();
            Action<UIDamage> initialize = (r) =>
            {
                r.setup((i) =>
                {
                    pool_.free(i);
                });
            };

            // Maps the pool's setup stream to Unit for the caller. emit relies on pool_, which
            // stays null until this method runs.
            return pool_.setupAsync(POOL_CAPACITY, prefab_.gameObject, trans, initialize).Select(_ => Unit.Default);
        }

        //=====================================================
        public void emit(Vector3 world, float value, Type type = Type.Normal, Resist.Type weakness = Resist.Type.Normal)
        {
            var handle = emit(type);

            if (handle == null)
                return;

            handle.play(world, value);
            setScale(handle, weakness);
        }

        //=====================================================
        public void emit(Transform parent, float value, Type type = Type.Normal, Resist.Type weakness = Resist.Type.Normal, uint seed = 0, byte? attr = null)
        {
            var handle = emit(type);

            if (handle == null)
                return;

            handle.play(parent, value, seed);
            // The attribute colour is applied after the type colour, so it replaces it.
            if (attr != null && attrParam_ != null)
            {
                handle.setColor(attrParam_.getBattleTextColor(Common.Attribute.getAttributeBase_0((Byte)attr)));
            }
            setScale(handle, weakness);
        }

        //=====================================================
        public void onRevemo()
        {
            pool_.clear();
        }

        //=====================================================
        private UIDamage emit(Type type)
        {
            var obj = pool_.alloc();

            // When alloc returns null, this emit is dropped without error.
            if (null == obj)
                return null;

            obj.setColor(colors_[(int)type]);

            return obj;
        }

        /// <summary>Spawnしたものにスケールを設定する</summary>
        private void setScale(UIDamage obj, Resist.Type weak)
        {
            // Any other Resist.Type leaves whatever scale the instance had from its previous use.
            switch (weak)
            {
                case Resist.Type.Normal:
                    obj.transform.localScale = Vector3.one * noramlScale_;
                    break;
                case Resist.Type.Weakness:
                    obj.transform.localScale = Vector3.one * weaknessScale_;
                    break;
                case Resist.Type.Tolerance:
                    obj.transform.localScale = Vector3.one * toleranceScale_;
                    break;
            }
        }
    }
}
