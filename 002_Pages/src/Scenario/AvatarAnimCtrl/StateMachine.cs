using StateMachineBase;

namespace Scenario.AvatarAnimCtrl
{
    /// <summary>
    /// The signal names the avatar motion states read from their FSMBase, and what a state
    /// returns when it has nothing to report (End).
    /// </summary>
    public static class StateMachine
    {
        public static class State
        {
            public const int Enter = FSMBase.SignalBoot;
            public const int Update = FSMBase.SignalUpdate;
            public const int Exit = FSMBase.SignalTerm;
            public const int End = FSMBase.NONE;
        }
    }
}
