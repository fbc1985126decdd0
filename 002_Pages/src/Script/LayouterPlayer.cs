/*
 * Script player that gives its environment a Layouter once setup has run, and that takes the
 * Layouter down again in clear().
 */
namespace Script
{
    public class LayouterPlayer : SimplePlayer
    {
        public LayouterPlayer()
            : base()
        {}

        public override void setup(bool isSharedVariables = true, bool isSharedFunctions = true, bool isCommonSetting = true)
        {
            base.setup(isSharedVariables, isSharedFunctions, isCommonSetting);

            // A Layouter is created only if none exists, so calling setup again keeps the current
            // one.
            var layouter = Layouter;
            if (null == layouter) {
                Layouter = new Layouter(CurrentEnvironment, player_.Interpreter);
            }
        }

        public override void clear()
        {
            // The Layouter's functions are unbound and its objects destroyed before the player
            // stops.
            if (null != Layouter) {
                Layouter.clear();
                Layouter = null;
            }

            stop();
        }

        public Layouter Layouter
        {
            get;
            private set;
        }
    }
}
