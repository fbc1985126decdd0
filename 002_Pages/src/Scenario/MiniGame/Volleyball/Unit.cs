using System.Collections.Generic;

namespace Scenario.MiniGame.Volleyball
{
    /// <summary>
    /// A player set up by the script (volleyball_setupUnitParam): its params, its position and the skills of each position.
    /// </summary>
    public class Unit : Param
    {
        public class PosInfo
        {
            public Skill[] skills;
        }

        public int index;

        private List<PosInfo> posList_ = new List<PosInfo>();

        public string Name { get { return get("name").Str; } }
        public Team Team { get { return (Team)get("team").I32; } }
        public Position Pos { get { return (Position)get("position").I32; } }
        public float Stamina { get { return get("stamina").F; } }
        public PosInfo CurrentPos { get { return posList_[(int)Pos]; } }

        /// <summary>
        /// skills[i] are the skills the unit uses while it stands at Position i.
        /// </summary>
        public void setupSkills(List<Skill[]> skills)
        {
            posList_.Clear();
            foreach (var s in skills)
            {
                posList_.Add(new PosInfo() { skills = s });
            }
            set("maxStamina", Stamina);
        }

        /// <summary>
        /// Before every rally; isFull also refills the stamina to what the script set.
        /// </summary>
        public void resetParam(bool isFull)
        {
            if (isFull)
            {
                set("stamina", get("maxStamina").F);
            }
        }

        public void setPosition(Position pos)
        {
            setParam(PMath.CRC32.compute("position", uint.MaxValue), (int)pos);
        }

        public void outgoStamina(int value)
        {
            set("stamina", Stamina - value);
        }
    }
}
