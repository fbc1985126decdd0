using UnityEngine;

/// <summary>
/// UnitAnim 関連で利用する animation id 群.
/// </summary>
public sealed class UnitAnimId
{
    /// <summary>
    /// アサルトアーマー変更時に再生する wait モーションで利用する animation id.
    /// </summary>
    public static readonly string[] armChangeBodyAnimStateHash_g = new string[]{ "v50", "v51", "v52", "v53", "v54" };

    /// <summary>
    /// レッグパーツ変更時に再生する wait モーションで利用する animation id.
    /// </summary>
    public static readonly string[] legChangeBodyAnimStateHash_g = new string[]{ "w50", "w51", "w52", "w53", "w54" };

    /// <summary>
    /// シューティングブレンドの animation id
    /// </summary>
    public const string BLEND_SHOOTING_ID = "shootingMove";

    /// <summary>
    /// コンバットブレンドの animation id
    /// </summary>
    public const string BLEND_COMBAT_ID = "combatMove";

    /// <summary>
    /// 交戦ブレンドの animation id
    /// </summary>
    public const string BLEND_INTERLOCK_COMBAT_ID = "interlockCombat";

    /// <summary>
    /// DUEL コンボブレンドの animation id
    /// </summary>
    public const string BLEND_SP_COMBO = "spCombo";

    /// <summary>
    /// 棒立ちモーションの animation id
    /// ブレンダー名: mLongStaySB
    /// フレーム数:   1800
    /// </summary>
    public const string LONG_STAY_ID = "b18";

    /// <summary>
    /// 前ステップの animation id
    /// ブレンダー名: m06
    /// フレーム数:   20
    /// </summary>
    public const string STEP_FOR_ID = "d06";

    /// <summary>
    /// 後ろステップの animation id
    /// ブレンダー名: m12
    /// フレーム数:   20
    /// </summary>
    public const string STEP_BACK_ID = "d12";

    /// <summary>
    /// 左ステップの animation id
    /// ブレンダー名: m20
    /// フレーム数:   20
    /// </summary>
    public const string STEP_LEFT_ID = "b20";

    /// <summary>
    /// 右ステップの animation id
    /// ブレンダー名: m21
    /// フレーム数:   20
    /// </summary>
    public const string STEP_RIGHT_ID = "b21";

    /// <summary>
    /// ベルニア待機モーションの animation id. b18
    /// </summary>
    public const string VERNIER_IDLE_ID = "a01";

    /// <summary>
    /// ベルニア前モーションの animation id. b06
    /// </summary>
    public const string VERNIER_FOR_ID  = "a02";

    /// <summary>
    /// ベルニア後ろモーションの animation id. b12
    /// </summary>
    public const string VERNIER_BACK_ID = "a03";

    /// <summary>
    /// ベルニア左モーションの animation id. b20
    /// </summary>
    public const string VERNIER_LEFT_ID = "a04";

    /// <summary>
    /// ベルニア右モーションの animation id. b21
    /// </summary>
    public const string VERNIER_RIGHT_ID= "a05";

    /// <summary>
    /// 前方ムーブチェンジの animation id.
    /// ブレンダー名: fBurnerChgForSwingSB
    /// フレーム数:   55 
    /// </summary>
    public const string CHANGE_FOR_ID = "b17";

    /// <summary>
    /// 後方ムーブチェンジの animation id.
    /// ブレンダー名: fBurnerChgBackSwingSB
    /// フレーム数:   52 
    /// </summary>
    public const string CHANGE_BACK_ID = "b36";

    /// <summary>
    /// 強制待機の animation id.
    /// ブレンダー名: mBadStaggerSB
    /// フレーム数:   400 
    /// </summary>
    public const string BAD_STAGGER_ID = "b22";

    /// <summary>
    // 武装開始 の animation id.
    // ブレンダー名: nWeaponChgOpenSB
    // フレーム数:   28
    /// </summary>
    public const string WEAPON_OPEN_ID = "g02";

    /// <summary>
    // 武装終了 の animation id.
    // ブレンダー名: nWeaponChgOpenSB
    // フレーム数:   15
    /// </summary>
    public const string WEAPON_CLOSE_ID = "g04";

    /// <summary>
    /// スペシャルコンボ終了モーションの animation id.
    /// </summary>
    public const string FINISH_SP_COMBO_ID = "x99";

    /// <summary>
    /// オルトショット終了モーションの animation id.
    /// </summary>
    public const string FINISH_SP_ALTSHOT_ID = "y99";
}
