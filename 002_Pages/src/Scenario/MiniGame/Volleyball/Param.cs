using System.Collections.Generic;

namespace Scenario.MiniGame.Volleyball
{
    /// <summary>
    /// Values the script sets by key (hashed with Util.convArgtoHash) and reads back; a missing key reads as 0.
    /// </summary>
    public abstract class Param
    {
        private readonly Dictionary<uint, ScrArg> params_ = new Dictionary<uint, ScrArg>();

        public void setParam(uint key, int value) { params_[key] = ScrArg.ret((long)value); }
        public void setParam(uint key, float value) { params_[key] = ScrArg.ret((double)value); }
        public void setParam(uint key, string value) { params_[key] = ScrArg.ret(value); }

        public ScrArg getParam(uint key)
        {
            ScrArg arg;
            return params_.TryGetValue(key, out arg) ? arg : ScrArg.ret((long)0);
        }

        protected ScrArg get(string key) { return getParam(PMath.CRC32.compute(key, uint.MaxValue)); }
        protected void set(string key, float value) { setParam(PMath.CRC32.compute(key, uint.MaxValue), value); }
    }
}
