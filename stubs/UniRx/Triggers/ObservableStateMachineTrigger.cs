// Stand-in for UniRx's UniRx.Triggers.ObservableStateMachineTrigger: an Animator state behaviour that tells
// each state enter, update and exit with the animator, the state and the layer.
using UnityEngine;

namespace UniRx.Triggers
{
    /// <summary>
    /// Unlike UniRx's trigger, this stub has no streams for state move, state IK or state-machine
    /// enter and exit; only state enter, update and exit are passed on.
    /// </summary>
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public Animator Animator { get; private set; }
            public AnimatorStateInfo StateInfo { get; private set; }
            public int LayerIndex { get; private set; }

            public OnStateInfo(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
            {
                Animator = animator;
                StateInfo = stateInfo;
                LayerIndex = layerIndex;
            }
        }

        Subject<OnStateInfo> onStateEnter;
        Subject<OnStateInfo> onStateUpdate;
        Subject<OnStateInfo> onStateExit;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateEnter != null) onStateEnter.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateUpdate != null) onStateUpdate.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateExit != null) onStateExit.OnNext(new OnStateInfo(animator, stateInfo, layerIndex));
        }

        public IObservable<OnStateInfo> OnStateEnterAsObservable() { return onStateEnter ?? (onStateEnter = new Subject<OnStateInfo>()); }
        public IObservable<OnStateInfo> OnStateUpdateAsObservable() { return onStateUpdate ?? (onStateUpdate = new Subject<OnStateInfo>()); }
        public IObservable<OnStateInfo> OnStateExitAsObservable() { return onStateExit ?? (onStateExit = new Subject<OnStateInfo>()); }
    }
}
