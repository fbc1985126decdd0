/*
 * Shows toast messages through one Root instance registered with ServiceLocator, which holds three
 * Body panels. The static show either displays a message at once, hiding whatever is showing, or
 * adds it to a static queue. Messages posted while no Root exists are queued too. Each frame,
 * Update dequeues one message once every body is hidden, and plays it faster the longer the queue
 * is.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Toast
{
    [AddComponentMenu("Common/Toast/Root")]
    public sealed class Root : MonoBehaviourEx
    {
        [SerializeField]
        Body nmlPrefab_;

        [SerializeField]
        Body impPrefab_;

        [SerializeField]
        Body ggsPrefab_;

        public static void show(Mode mode, string mes, bool withQueue = false)
        {
            var info = new ShowInfo()
            {
                mode = mode,
                    mes = mes,
            };

            if (Inst == null)
            {
                // With no instance, a queued message goes to the back, while a direct one is put
                // at the front so it shows first once a Root exists.
                if (withQueue) schedule_g.Enqueue(info);
                else schedule_g = new Queue<ShowInfo>(new ShowInfo[] { info }.Concat(schedule_g));
            }
            else
            {
                if (withQueue)
                {
                    schedule_g.Enqueue(info);
                }
                else
                {
                    // A direct show with an instance skips the queue and replaces the visible
                    // toast at once.
                    Inst.showCore(info);
                }
            }
        }

        public static void hideAll()
        {
            if (Inst == null) return;

            foreach (var i in Inst.bodies_) i.hide();
        }

        static Root Inst { get { return ServiceLocator<Root>.InstanceOrNull; } }


        void Awake()
        {
            // An earlier registered Root is cleared with a warning, so the newest Root becomes the
            // instance.
            if (ServiceLocator<Root>.InstanceOrNull != null)
            {
                Diagnostics.Error.warn("");
                ServiceLocator<Root>.clear();
            }
            // The callback given to ServiceLocator empties the static queue, so pending messages
            // are dropped whenever ServiceLocator runs it.
            ServiceLocator<Root>.@set(this, false, () =>
            {
                schedule_g.Clear();
            });

            // showCore indexes this array with (int)info.mode, so the order here must match the
            // numeric values of Mode.
            bodies_ = new Body[]{
                Instantiate(nmlPrefab_, rectTransform, false),
                Instantiate(impPrefab_, rectTransform, false),
                Instantiate(ggsPrefab_, rectTransform, false),
            };
            foreach (var i in bodies_) i.setup();
        }

        void Update()
        {
            bool all_hide = true;
            foreach (var i in bodies_)
            {
                i.update();
                if (i.Visible) all_hide = false;
            }

            // At most one message is dequeued per frame, and only after every body has finished
            // hiding.
            if (all_hide && schedule_g.Count != 0)
            {
                float speed = getSpeed();

                showCore(schedule_g.Dequeue(), speed);
            }
        }

        /// <summary>
        /// The count is read before Dequeue. For example, 2 waiting gives 2.5, 9 gives 3.5, 16
        /// gives 5, and a single message plays at normal speed.
        /// </summary>
        float getSpeed()
        {
            if (schedule_g.Count > 15)
            {
                return 5f;
            }
            else if (schedule_g.Count > 8)
            {
                return 3.5f;
            }
            else if (schedule_g.Count > 1)
            {
                return 2.5f;
            }
            return 1f;
        }

        Body[] bodies_;

        struct ShowInfo
        {
            public Mode mode;
            public string mes;
        }
        /// <summary>
        /// The queue is static so messages survive while no Root is registered.
        /// </summary>
        static Queue<ShowInfo> schedule_g = new Queue<ShowInfo>();

        void showCore(ShowInfo info, float speed = 1f)
        {
            foreach (var i in bodies_)
                i.hide(); // 今出てるやつは問答無用で消す

            bodies_[(int)info.mode].show(info.mes, speed);
        }
    }
}
