/*
 * Pairs a character with an AI flag and a player id for battle use and network transfer. The base
 * class is constructed as initialised or not, and the IsAi and Character getters call checkInit
 * first. After the base fields, pack and unpack handle the player id, the character, and a CRC32
 * taken over just those two, so Size and pack must stay in step. GetBattleParam derives the battle
 * values from the character through CalcCharacterParameter.
 */
using System;

using Diagnostics;
using WebApi;

using Network = Common.Network;
using Helper = Common.Helper;


namespace UserData
{
public class Unit : Base
{
    //
    // Construct methods
    // 

    /// <summary>
    /// 初期化されてないインスタンス生成する
    /// </summary>
    public Unit() : base(false) {}

    /// <summary>
    /// 初期化済みのインスタンスを生成する
    /// </summary>
    public Unit(Unit playerSetting) : base(true)
    {
        // Only the character reference is taken, so the new instance's AI flag falls back to
        // false.
        reset(playerSetting.Character);
    }

    public Unit(Chara chara, bool isAi = false) : base(true)
    {
        reset(chara, isAi);
    }

    //
    // Public properties
    //
    /// <summary>
    /// AIかどうか
    /// </summary>
    public bool IsAi
    {
        get {
            checkInit();
            return isAi_;
        }
    }

    /// <summary>
    /// キャラクター情報を返す
    /// </summary>
    public Chara Character
    {
        get {
            checkInit();
            return chara_;
        }
    }

    //
    // from IPackable
    //
    public override int Size
    {
        get {
            // Adds 8 bytes for the long playerId and 4 for the uint hash. chara_ must be set here,
            // since its own Size is read.
            return base.Size +
                8 + // playerId
                chara_.Size +
                4; // hash
        }
    }
    public override byte[] pack(ref RTC.Protocol.Packer packer)
    {
        base.pack(ref packer);

        var startOffset = packer.Offset;

        packer.write(playerId);
        chara_.pack(ref packer);

        var endOffset = packer.Offset;

        var hashedDataSize = endOffset - startOffset;

        // The hash covers only the bytes this class wrote between startOffset and endOffset, not
        // the base class data.
        hash = PMath.CRC32.compute(packer.Buffer, startOffset, hashedDataSize);
        packer.write(hash);

        return packer.Buffer;
    }
    public override void unpack(ref RTC.Protocol.Packer packer)
    {
        base.unpack(ref packer);

        packer.read(out playerId);
        // An instance built by the parameterless constructor has no character yet, so one is
        // created to read into.
        if (chara_ == null) { chara_ = new Chara(); }
        chara_.unpack(ref packer);
        // The hash read here is stored as it is.
        packer.read(out hash);
    }

    /// <summary>
    /// キャラ情報とAIかどうかを設定する
    /// </summary>
    public void reset(Chara chara, bool isAi = false)
    {
        isAi_  = isAi;
        chara_ = chara;
    }

    /// <summary>
    /// バトルで算出する必要のあるパラメータをまとめて計算する
    /// </summary>
    public UnitBattleParam GetBattleParam()
    {
        checkInit();
        var cp = new Helper.CalcCharacterParameter(this);
        var param = new UnitBattleParam();

        param.maxHitPoint = cp.Hp.Total;

        param.attackParams.setup(cp.setting.chara.LvData);

        param.weaponParams.setup(UnitBattleParam.WeaponAttackParamSet.Part.Long, cp.setting.wepL);
        param.weaponParams.setup(UnitBattleParam.WeaponAttackParamSet.Part.Short, cp.setting.wepS);
        param.weaponParams.setup(UnitBattleParam.WeaponAttackParamSet.Part.Arm, cp.setting.equA);
        param.weaponParams.setup(UnitBattleParam.WeaponAttackParamSet.Part.Leg, cp.setting.equL);

        param.baseDefence = cp.Def.basis;
        param.baseMoveSpeed = cp.Spd.basis;

        Chara_BaseTableAccessor chTbl = Chara_BaseTableAccessor.Instance;
        // The special damage ratio comes from the character table by character id, apart from the
        // calculated parameters.
        param.spDamageRatio = chTbl.getSpDamageRatio(Character.Id);

        return param;
    }

    //
    // Public vars.
    //
    public long playerId;
    public uint hash;

    //
    // Privete vars.
    //

    /// <summary>使用中のキャラ情報</summary>
    private Chara chara_;

    /// <summary>AIかどうか</summary>
    private bool isAi_;
};

} // namespace UserData
