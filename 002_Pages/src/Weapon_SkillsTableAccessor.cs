/// <summary>
/// Binds the inherited getters to the "weapon_skills" table, not resources.
/// </summary>
public class Weapon_SkillsTableAccessor : MsgPackTable.Weapon_SkillsTableAccessorBase {
    public Weapon_SkillsTableAccessor() : base("weapon_skills", false) {
    }
}
