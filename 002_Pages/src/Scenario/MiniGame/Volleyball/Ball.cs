/*
 * Holds the ball's state during a rally: who touched it last, their team, the skill used and the
 * powers it carries. Each action method overwrites the skill, unit name, team and alive flag and
 * differs only in how it sets the powers; copy takes every field from another ball, and reset
 * restores the defaults.
 */
using UnityEngine;

namespace Scenario.MiniGame.Volleyball
{
    public class Ball
    {
        public string UnitName { get; private set; }
        public Skill Skill { get; private set; }
        public int AttackPower { get; private set; }
        public float StabilityPower { get; private set; }
        public float ReflectPower { get; private set; }
        public Team Team { get; private set; }
        public bool IsAlive { get; private set; }
        public bool IsServe { get; private set; }

        public void copy(Ball copy)
        {
            Skill = copy.Skill;
            UnitName = copy.UnitName;
            AttackPower = copy.AttackPower;
            StabilityPower = copy.StabilityPower;
            ReflectPower = copy.ReflectPower;
            Team = copy.Team;
            IsAlive = copy.IsAlive;
            IsServe = copy.IsServe;
        }

        /// <summary>
        /// Default state: no skill, zero powers, not alive, Team.Self and IsServe true.
        /// </summary>
        public void reset()
        {
            Skill = null;
            UnitName = "invalid";
            AttackPower = 0;
            StabilityPower = 0f;
            ReflectPower = 0f;
            Team = Scenario.MiniGame.Volleyball.Team.Self;
            IsAlive = false;
            IsServe = true;
        }
        /// <summary>
        /// Only serve and reset set IsServe true; serve starts the power fresh from the skill.
        /// </summary>
        public void serve(Skill skill, Unit unit, bool isAlive)
        {
            Skill = skill;
            UnitName = unit.Name;
            AttackPower = skill.Power;
            StabilityPower = 0f;
            ReflectPower = 0f;
            Team = unit.Team;
            IsAlive = isAlive;
            IsServe = true;
        }
        public void attack(Skill skill, Unit unit, bool isAlive)
        {
            Skill = skill;
            UnitName = unit.Name;
            // An attack adds to the power already carried, e.g. 10 from a support plus a 15 attack
            // gives 25, and it takes the skill's reflection value.
            AttackPower += skill.Power;
            StabilityPower = 0f;
            ReflectPower = skill.Refrection;
            Team = unit.Team;
            IsAlive = isAlive;
            IsServe = false;
        }
        public void block(Skill skill, Unit unit, bool isAlive)
        {
            Skill = skill;
            UnitName = unit.Name;
            // A block subtracts its power, floored at 0, so 25 against a block of 30 leaves 0.
            AttackPower -= skill.Power;
            if (AttackPower < 0) { AttackPower = 0; }
            StabilityPower = 0f;
            ReflectPower = 0f;
            Team = unit.Team;
            IsAlive = isAlive;
            IsServe = false;
        }
        public void refrect(Skill skill, Unit unit, bool isAlive)
        {
            Skill = skill;
            UnitName = unit.Name;
            // Reflecting halves the power and truncates, so 25 becomes 12.
            AttackPower = (int)(AttackPower * 0.5f);
            if (AttackPower < 0) { AttackPower = 0; }
            StabilityPower = 0f;
            ReflectPower = 0f;
            Team = unit.Team;
            IsAlive = isAlive;
            IsServe = false;
        }
        public void reseve(Skill skill, Unit unit, bool isAlive)
        {
            Skill = skill;
            UnitName = unit.Name;
            // A receive clears every power.
            AttackPower = 0;
            StabilityPower = 0f;
            ReflectPower = 0f;
            Team = unit.Team;
            IsAlive = isAlive;
            IsServe = false;
        }
        public void support(Skill skill, Unit unit, bool isAlive)
        {
            Skill = skill;
            UnitName = unit.Name;
            // Support is the only action that sets StabilityPower; every other action zeroes it.
            AttackPower = skill.Power;
            StabilityPower = skill.Stability;
            ReflectPower = skill.Refrection;
            Team = unit.Team;
            IsAlive = isAlive;
            IsServe = false;
        }
    }
}
