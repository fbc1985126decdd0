public sealed partial class AttackDefine {
	/// <summary>
	/// スキル枠 (コンボパターンの blockSkill の並び)
	/// </summary>
	public enum SkillIndex {
		First = 0,		// 第1スキル
		Second,			// 第2スキル
		Special,		// アルティメットスキル
		Max,
	}

	/// <summary>
	/// スキルブロックの種類 (blockSkill の値)
	/// </summary>
	public enum BlockType {
		None = 0,		// ブロックしない
		Active,			// ボタンをブロック
		Mark,			// マークのみ
	}
}
