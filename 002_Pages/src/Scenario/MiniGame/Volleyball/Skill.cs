namespace Scenario.MiniGame.Volleyball
{
    /// <summary>
    /// A skill set up by the script (volleyball_setupSkillParam); Rate and Refrection are chances from 0 to 1.
    /// </summary>
    public class Skill : Param
    {
        /// <summary>The script reads the type as an int, so the order stays fixed.</summary>
        public enum SkillType
        {
            Attack,
            Defence,
            Buff,
            Support,
        }

        public string Name { get { return get("name").Str; } }
        public string Detail { get { return get("detail").Str; } }
        public SkillType Type { get { return (SkillType)get("type").I32; } }
        public int Cost { get { return get("cost").I32; } }
        public int Power { get { return get("power").I32; } }
        public float Rate { get { return get("rate").F; } }
        public float Stability { get { return get("stability").F; } }
        public float Refrection { get { return get("reflection").F; } }
    }
}
