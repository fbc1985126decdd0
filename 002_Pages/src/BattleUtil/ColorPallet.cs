/*
 * Keeps the battle colors shared across effects as static readonly Color values: shine tints,
 * combined-attack gauge colors, and the super armor and invincibility tints. They are built once
 * when the class is first used, and callers read them directly.
 */
using UnityEngine;

namespace BattleUtil {


	/// <summary>
	/// バトルでよく使用する色テーブルをおいたクラス
	/// </summary>
	public static class ColorPallet {

		/// <summary>
		/// ShineEffectなどに使用する色
		/// </summary>
		public static readonly Color shineYellowColor_g		= new Color(1.5f, 1.5f, 0.0f, 1.0f);
		/// <summary>
		/// Every entry in this table has alpha 1.0. Channels above 1.0, such as the 1.5 blue here,
		/// are stored as given because the Color constructor does not clamp them.
		/// </summary>
		public static readonly Color shineBlueColor_g		= new Color(0.0f, 0.0f, 1.5f, 1.0f);
		public static readonly Color shineGreenColor_g		= new Color(0.294f, 1.125f, 0.294f, 1.0f);
		public static readonly Color shinePinkColor_g		= new Color(1.5f, 0.1176f, 0.86475f, 1.0f);
		public static readonly Color shineRedColor_g		= new Color(1.2945f, 0.117f, 0.3525f, 1.0f);
		public static readonly Color shineWhiteColor_g		= new Color(1.153f, 0.872f, 1.718f, 1.0f);

		/// <summary>
		/// 合体攻撃ゲージなどで使用する色
		/// </summary>
		public static readonly Color spComboColor1_g		= new Color(2.589f, 0.234f, 0.705f, 1.0f);
		/// <summary>
		/// Colors 2 to 5 keep every channel within 0 to 1, unlike color 1 above, whose red is
		/// 2.589.
		/// </summary>
		public static readonly Color spComboColor2_g		= new Color(0.1f, 0.2353f, 0.9922f, 1.0f);
		public static readonly Color spComboColor3_g		= new Color(0.863f, 0.078f, 0.235f, 1.0f);
		public static readonly Color spComboColor4_g		= new Color(0.5546f, 0.4062f, 0.6484f, 1.0f);
		public static readonly Color spComboColor5_g		= new Color(0.9254f, 0.8745f, 0.1686f, 1.0f);

		/// <summary>
		/// スーパーアーマー発動時に使用される色
		/// </summary>
		public static readonly Color superArmorColor_g		= new Color(1.5f, 1.2645f, 0.0f, 1.0f);

		/// <summary>
		/// 無敵状態時に使用される色
		/// </summary>
		public static readonly Color invincibleColor_g		= new Color(0.0f, 1.2f, 1.5f, 1.0f);
	}
}
