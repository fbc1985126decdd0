/*
 * Models one owned character: its level data (held by the base class), reliability, costume,
 * accessory slots, a special skill, four armament pieces (short weapon, long weapon, arm and leg
 * equipment) and the armament series that ties those pieces together. The character is built
 * either from explicit values or from a web API unit record, and both paths end in setupCore.
 * setupCore settles the armament through setupArmaSeriesAndDefaultArma, then applies the special
 * skill, the costume and the accessories. Every armament setter goes through setArmaCore, so
 * off-series or default pieces are dropped and refilled with per-series defaults from UserStatus.
 * pack and unpack must write and read fields in the same order, with accessory slots padded to
 * accessoryCostLimit entries.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

using RTC.Protocol;
using UnityEngine;
using Common;
using Diagnostics;

namespace UserData
{
    /// <summary>
    /// Properties backed by fields call checkInit before reading. The table-derived ids
    /// (CharaBaseId, ActressId, ExActressId) look up the tables on every access instead.
    /// </summary>
    public sealed class Chara : BaseWithLvData
    {
        [Obsolete]
        public string CharaBaseId{
            get{
                // Resolves the catalog key string from the hashed Id on each call.
                return Singleton<CatalogTableAccessor>.Instance.getKeyFromHash(Id);
            }
        }
        public uint ActressId{
            get{
                return Singleton<Chara_BaseTableAccessor>.Instance.getActressId(Id);
            }
        }
        public uint ExActressId{
            get{
                return Singleton<Chara_BaseTableAccessor>.Instance.getExActressId(Id);
            }
        }
        public uint CostumeId{
            get{
                checkInit();
                return costumeId_;
            }
        }
        public int Reliability{
            get{
                checkInit();
                return reliability_;
            }
        }
        public ReadOnlyCollection<uint> AcsSlots{
            get{
                checkInit();
                // The wrapper is created once and cached. AsReadOnly wraps the live list rather
                // than copying it, so later addAccessory, removeAccessory and the Clear in unpack
                // still show through this cached instance.
                if( acsSlotsROC_ == null )
                {
                    acsSlotsROC_ = acsSlots_.AsReadOnly();
                }
                return acsSlotsROC_;
            }
        }
        [Obsolete]
        public uint getAcsSlots_OLD( int idx )
        {
            // An index at or past the end yields 0, which matches the zero padding that pack
            // writes for unused slots.
            return (uint)(acsSlots_.Count > idx ? acsSlots_[idx] : 0);
        }
        public Wep WepShort{
            get{
                checkInit();
                return wepShort_;
            }
        }
        public Wep WepLong{
            get{
                checkInit();
                return wepLong_;
            }
        }
        public Equip ArmEquip{
            get{
                checkInit();
                return armEquip_;
            }
        }
        public Equip LegEquip{
            get{
                checkInit();
                return legEquip_;
            }
        }
        public Armament_SeriesTableAccessor.Series ArmaSeries
        {
            get{
                checkInit();
                return armaSeries_;
            }
        }
        public uint SpSklId
        {
            get
            {
                checkInit();
                return spSklId_;
            }
        }
        
        /// <summary>
        /// Set by unpack and by getBaseParamFromLevelCore. getSpSkillCnt accepts a null here and
        /// then computes the bonus itself.
        /// </summary>
        public Chara_Gradeup_BonusTableAccessor.BonusInfo UpgBonus
        {
            get
            {
                checkInit();
                return upgBonus_;
            }
        }

        public long CreatedAt
        {
            get
            {
                checkInit();
                return createdAt_;
            }
        }

        /// <summary>
        /// Leaves all fields at their defaults. unpack creates any missing armament objects before
        /// reading into them, so an empty instance can be filled from a packer.
        /// </summary>
        public Chara(){}

        /// <summary>
        /// Passes the base class only the passive skills already open at lv, mapped to catalog ids.
        /// After the base is set up, setupCore applies the remaining state.
        /// </summary>
        public Chara(
            uint id, 
            int lv,
            int upgCnt,
            long exp, 
            int reliability, 
            uint costume,
            uint[] accessories,
            Wep wepShort,
            Wep wepLong,
            Equip armEquip,
            Equip legEquip,
            uint spSkill
        ) : base( id, lv, upgCnt, exp, Singleton<Chara_BaseTableAccessor>.Instance.getPassiveSkills( id ).Where( x => !string.IsNullOrEmpty(x) ).Select( (x) => {
            var tbl = Singleton<Chara_BaseTableAccessor>.Instance;
            var catTbl = Singleton<Chara_SkillsTableAccessor>.Instance;
            
            // data holds one open level per slot of the full passive skill list, empty names
            // included, so slot indexes must be taken from that unfiltered list.
            ParameterTable.IArray<ushort> data = tbl.getPassiveSkillsOpenLevel(id);

            //第何スロットかを求める
            int slot = Singleton<Chara_BaseTableAccessor>.Instance.getPassiveSkills(id).ToList().FindIndex(y => y.CompareTo(x) == 0);
            // Keeps a passive skill only once lv reaches the open level that data gives for its slot.
            if(slot >= 0 && lv >= data[slot])
            {
                // Requires the skill name to map to at least one catalog id. Only the first id is
                // used.
                return catTbl.getCatalogIds( x ).First();
            }
            // Returning null marks a still-locked skill, and the Where that follows removes it
            // before conversion.
            return null;
        }).Where( x => x != null ).cnv(), 0 )
        {
            // Runs after the base constructor, so Id is available for the default-costume,
            // default-special-skill and armament-series lookups.
            setupCore(
                reliability, 
                costume,
                accessories,
                wepShort,
                wepLong,
                armEquip,
                legEquip,
                spSkill
            );
        }
        /// <summary>
        /// Builds a character from a web API unit record. Without wepList and equList, armament is
        /// looked up by number in the user's own weapon and equipment lists. With them, pieces are
        /// matched inside the supplied lists instead.
        /// </summary>
        public Chara( WebApi.Decoder.CommonUnitV2Type unit, System.Collections.Generic.IList<WebApi.Decoder.CommonWeaponV2Type> wepList = null, System.Collections.Generic.IList<WebApi.Decoder.CommonEquipmentV2Type> equList = null )
            : base(
                unit.UnitId.cnv(), 
                (int)unit.Level, 
                (int)unit.GradeupCount, 
                (long)(int)unit.Exp, 
                unit.PassiveSkills.cnv(),
                0
            )
        {
            var user = UserStatus.Instance;

            Wep wepShort, wepLong;
            Equip armEquip, legEquip;
            if (wepList == null)
            {
                // getUnique receives both the piece number and the wanted category, so a long
                // weapon is never returned for the short slot.
                wepShort = user.weaponList.getUnique(unit.CombatWeaponNumber, Weapon_BaseTableAccessor.Category.Short, unit.UnitId.cnv(), withError: true);
                wepLong = user.weaponList.getUnique(unit.ShootingWeaponNumber, Weapon_BaseTableAccessor.Category.Long, unit.UnitId.cnv(), withError: true);
                armEquip = user.equipmentList.getUnique(unit.ArmNumber, Equipment_BaseTableAccessor.Category.Arm, unit.UnitId.cnv(), withError: true);
                legEquip = user.equipmentList.getUnique(unit.LegNumber, Equipment_BaseTableAccessor.Category.Leg, unit.UnitId.cnv(), withError: true);
            }
            else
            {
                var wTbl = Singleton<Weapon_BaseTableAccessor>.Instance;
                var eTbl = Singleton<Equipment_BaseTableAccessor>.Instance;
                // A candidate must match both the unit's piece number and the category read from
                // the weapon table. A piece with the right number but the other category is
                // skipped.
                Func<WebApi.Decoder.CommonWeaponV2Type, long, Weapon_BaseTableAccessor.Category, bool> cw = (d, uid, c) => { return uid == d.WeaponNumber && c == wTbl.get(d.WeaponId.cnv()).category; };
                Func<WebApi.Decoder.CommonEquipmentV2Type, long, Equipment_BaseTableAccessor.Category, bool> ce = (d, uid, c) => { return uid == d.EquipmentNumber && c == eTbl.get(d.EquipmentId.cnv()).category; };

                // When nothing matches, a warning is raised and the first list entry is used,
                // which requires the list to be non-empty.
                var sw = wepList.FirstOrDefault( i => cw( i, unit.CombatWeaponNumber, Weapon_BaseTableAccessor.Category.Short ) );
                if (sw == null)
                {
                    Error.warn();
                    sw = wepList.First();
                }
                wepShort = new Wep(sw);

                var lw = wepList.FirstOrDefault( i => cw( i, unit.ShootingWeaponNumber, Weapon_BaseTableAccessor.Category.Long ) );
                if (lw == null)
                {
                    Error.warn();
                    lw = wepList.First();                    
                }
                wepLong = new Wep(lw);

                // Equipment is resolved the same way, against equList and the equipment table's
                // category.
                var ae =  equList.FirstOrDefault( i => ce( i, unit.ArmNumber, Equipment_BaseTableAccessor.Category.Arm ) );
                if (ae == null)
                {
                    Error.warn();
                    ae = equList.First();
                }
                armEquip = new Equip(ae);

                var le =  equList.FirstOrDefault( i => ce( i, unit.LegNumber, Equipment_BaseTableAccessor.Category.Leg ) );
                if (le == null)
                {
                    Error.warn();
                    le = equList.First();
                }
                legEquip = new Equip(le);
            }

            // The pieces chosen above can still be replaced inside setupCore if they are defaults
            // or belong to a different series than the one finally chosen.
            setupCore(
                reliability: (int)unit.AffectionPoint.Value,
                costume: unit.CostumeId.cnv(),
                accessories: unit.AccessoryIds.Select( i => i.cnv() ).ToArray(),
                wepShort: wepShort,
                wepLong: wepLong,
                armEquip: armEquip,
                legEquip: legEquip,
                spSkill: unit.SpSkillId.cnv()
            );
            // Only this constructor sets createdAt_. The other constructor leaves it at 0.
            createdAt_ = unit.CreatedAt;
        }

        /// <summary>
        /// Must equal the bytes that pack writes. Accessories always count as accessoryCostLimit
        /// entries, however many slots are filled. For example, with a limit of 3 the fixed tail is
        /// 4 + 4 + 3*4 + 4 = 24 bytes, on top of the base and the four pieces.
        /// </summary>
        public override int Size{
            get{
                int s = base.Size;
                s += wepShort_.Size
                    + wepLong_.Size
                    + armEquip_.Size
                    + legEquip_.Size
                    ;

                //追加用remove用パッカーの対策
                s += sizeof(uint)  //SPスキル
                    + sizeof(uint)  //衣装
                    + sizeof(uint)  //装飾品
                        * Singleton<DefinesTableAccessor>.Instance.accessoryCostLimit
                    + sizeof(int)   //アルマ
                    ;
                return s;
            }
        }
        /// <summary>
        /// The write order here (base, short, long, arm, leg, special skill, costume, accessories,
        /// series) is the order unpack reads in. Changing one side without the other corrupts the
        /// stream.
        /// </summary>
        public override byte[] pack( ref RTC.Protocol.Packer packer ){
            base.pack( ref packer );
			
            wepShort_.pack( ref packer );
            wepLong_.pack( ref packer );
            armEquip_.pack( ref packer );
            legEquip_.pack( ref packer );

            packer.write( spSklId_ );

            packer.write(costumeId_);
            // Writes exactly accessoryCostLimit values. Missing slots are written as 0, and
            // entries past the limit are not written.
            for( int i=0; i < Singleton<DefinesTableAccessor>.Instance.accessoryCostLimit; ++ i )
            {
                packer.write ( i >= acsSlots_.Count ? 0 : acsSlots_[i] );
            }
            // The series goes out as an int, and unpack casts it back, so enum values must stay
            // stable.
            packer.write ( (int)armaSeries_ );

            return packer.Buffer;
        }
        
        public override void unpack( ref RTC.Protocol.Packer packer ){
            base.unpack( ref packer );
            
            // Must come after base.unpack, because UpgCnt comes from the level data that call
            // restores.
            upgBonus_ = Singleton<Chara_Gradeup_BonusTableAccessor>.Instance.get( Singleton<Chara_BaseTableAccessor>.Instance.getGradeupBonusPatternType( this.Id ), (short)this.LvData.UpgCnt );

            // Existing piece objects are reused and filled in place. A fresh one is created only
            // when the field is null.
            if( wepShort_ == null ){
                wepShort_ = new Wep();
            }
            wepShort_.unpack( ref packer );

            if( wepLong_ == null ){
                wepLong_ = new Wep();
            }
            wepLong_.unpack( ref packer );
            
            if( armEquip_ == null ){
                armEquip_ = new Equip();
            }
            armEquip_.unpack( ref packer );

            if( legEquip_ == null ){
                legEquip_ = new Equip();
            }									
            legEquip_.unpack( ref packer );	
            
            packer.read( out spSklId_ );
            
            packer.read( out costumeId_ );

            // Clearing first keeps the slot count at exactly accessoryCostLimit after reading,
            // zero entries included. rebuildAllAcsList then leaves the zeros out of allAcsList_.
            acsSlots_.Clear();			
            for( int i=0; i < Singleton<DefinesTableAccessor>.Instance.accessoryCostLimit; ++ i )
            {
                uint acs;
                packer.read(out acs);
                acsSlots_.Add(acs);
            }
            // The series is taken from the stream as is. Unlike the setters, nothing here
            // re-derives it or substitutes default pieces.
            armaSeries_ = (Armament_SeriesTableAccessor.Series)packer.read_int();
            rebuildAllAcsList();
        }
        /// <summary>
        /// Before appending, removes every slot whose region mask overlaps the new accessory's
        /// mask. For example, a new mask 0b0110 evicts an existing 0b0010 but keeps 0b1000.
        /// </summary>
        public void addAccessory( uint id )
        {
            checkInit();
            if( id != 0 ){
                var tbl = Singleton<Accessory_BaseTableAccessor>.Instance;
                //同一リージョン・同一部長を解除
                uint regMask = tbl.getRegionMask( id );
                // i advances only when a slot is kept, because RemoveAt shifts the next slot into
                // position i.
                for( int i=0; i < acsSlots_.Count; )
                {
                    uint oldMask = tbl.getRegionMask( acsSlots_[i] );
                    if ((regMask & oldMask) == 0)
                    {
                        ++ i;
                        continue;
                    }
                    acsSlots_.RemoveAt( i );
                }
            }
            //追加
            acsSlots_.Add(id);

            rebuildAllAcsList();
        }
        /// <summary>
        /// With the default id of 0, every slot is removed. Otherwise every slot equal to id is
        /// removed, duplicates included.
        /// </summary>
        public void removeAccessory( uint id = 0 ){
            checkInit();
            for( int i=0; i < acsSlots_.Count; ){
                if( id == 0 || acsSlots_[i] == id )
                {
                    acsSlots_.RemoveAt( i );
                }
                else
                {
                    ++ i;
                }
            }
            rebuildAllAcsList();
        }
        public void setCostume( uint cosId )
        {
            checkInit();
            // A costume of 0 is replaced by the character's default costume, so costumeId_ is not
            // left at 0 when the table supplies one.
            if( cosId == 0 ){
                //デフォ衣装を未指定で積んじゃった場合・・・
                var tbl = Singleton<Chara_BaseTableAccessor>.Instance;
                cosId = tbl.getDefaultCostume( Id );
            }
            costumeId_ = cosId;
        }
        public uint[] getAvatarAttachments()
        {
            checkInit();
            // Built from allAcsList_, so zero slots are excluded. Each accessory id maps to one
            // attachment id.
            return allAcsList_.Select( i => Singleton<Accessory_BaseTableAccessor>.Instance.getAttachmentId(i) ).ToArray();
        }

        /// <summary>
        /// Replaces all four pieces and then lets setArmaCore derive the series from them without
        /// forcing one.
        /// </summary>
        public void setArma( Wep wepLong, Wep wepShort, Equip armEquip, Equip legEquip, bool showSeriesChangedSB = true )
        {
            checkInit();

            wepLong_ = wepLong;
            wepShort_ = wepShort;
            armEquip_ = armEquip;
            legEquip_ = legEquip;
            
            setArmaCore( showSeriesChangedSB );
            
            return;
        }
        public void setWepLong( Wep wepLong, bool showSeriesChangedSB = true )
        {
            checkInit();
            wepLong_ = wepLong;
            
            // Forces the series to the new weapon's series, so other pieces from another series
            // are dropped and refilled with defaults. A null weapon passes a null series, which
            // makes the series be derived from the remaining pieces.
            setArmaCore( showSeriesChangedSB, wepLong?.Series );
            
            return;
        }
        public void setWepShort( Wep wepShort, bool showSeriesChangedSB = true )
        {
            checkInit();
            wepShort_ = wepShort;

            setArmaCore( showSeriesChangedSB, wepShort?.Series );
            
            return;
        }
        public void setArmEquip( Equip armEquip, bool showSeriesChangedSB = true )
        {
            checkInit();
            armEquip_ = armEquip;
            
            // Same forcing rule as the weapon setters, using the arm piece's series.
            setArmaCore( showSeriesChangedSB, armEquip?.Series );
         
            return;
        }        
        public void setLegEquip( Equip legEquip, bool showSeriesChangedSB = true )
        {
            checkInit();
            legEquip_ = legEquip;
            
            setArmaCore( showSeriesChangedSB, legEquip?.Series );
            
            return;
        }
        public void setSpSkill( uint spSklId )
        {
            checkInit();
            // 0 selects the first special skill listed for this character, which requires that
            // list to be non-empty.
            if( spSklId == 0 )
            {
                //デフォルト
                var tbl = Singleton<Chara_BaseTableAccessor>.Instance;
                spSklId = tbl.getSpSkillIds( Id ).First();
            }
            spSklId_ = spSklId;
            return;
        }

        /// <summary>
        /// Skips checkInit and the default and series normalisation. The pieces are stored as
        /// given, and the series is set to the character's base series whatever the pieces are.
        /// </summary>
        public void forceSetArma4Tuto( Wep wepLong, Wep wepShort, Equip armEquip, Equip legEquip )
        {
            wepLong_ = wepLong;
            wepShort_ = wepShort;
            armEquip_ = armEquip;
            legEquip_ = legEquip;

            armaSeries_ = Armament_SeriesTableAccessor.getSeries( Singleton<Chara_BaseTableAccessor>.Instance.getArmaSeriesId( Id ) );
        }
        /// <summary>
        /// Interpolates each stat linearly from its table min to its table max using runPow over
        /// maxPow. Levels up to maxLv add 100 each. Levels past maxLv add getGradeupPowUpRate each,
        /// so the result can go past the max. For example, with maxLv 50, lv 25 and hp 100..590,
        /// runPow is 2400, maxPow is 4900, and hp is 100 + 490*2400/4900 = 340 after integer
        /// truncation.
        /// </summary>
        public static UserData.LvData getBaseParamFromLevel( Chara parent, uint id, int lv, int upgCnt, long exp, uint[] psvSkl )
        {
            var defTbl = Singleton<DefinesTableAccessor>.Instance;
            var catTbl = Singleton<CatalogTableAccessor>.Instance;
            var tbl = Singleton<Chara_BaseTableAccessor>.Instance;

            if( tbl.containsKeyHash( id ) == false ){
                // An unknown id reports a stop error and returns null, so callers must handle a
                // null result.
                Error.stop("invalid charaId:" + id );
                return null;                
            }
            Chara_Gradeup_BonusTableAccessor.BonusInfo upgBonus = Singleton<Chara_Gradeup_BonusTableAccessor>.Instance.get( 
                Singleton<Chara_BaseTableAccessor>.Instance.getGradeupBonusPatternType( id ),
                (short)upgCnt
            );
            
            int hpMin = (int)tbl.getHpMin(id);
            int hpMax = (int)tbl.getHpMax(id);
            int lAtkMin = (int)tbl.getLongAtkMin(id);
            int lAtkMax = (int)tbl.getLongAtkMax(id);
            int sAtkMin = (int)tbl.getShortAtkMin(id);
            int sAtkMax = (int)tbl.getShortAtkMax(id);
            int defMin = (int)tbl.getDefMin(id);
            int defMax = (int)tbl.getDefMax(id);
            int spdMin = (int)tbl.getSpdMin(id);
            int spdMax = (int)tbl.getSpdMax(id);
            ushort maxLv = tbl.getMaxLv(id);
            int maxPow = ( maxLv-1 ) * 100;
            // For example, with maxLv 50, lv 52 and a rate of 50, runPow is 4900 + 2*50 = 5000,
            // which exceeds maxPow.
            int runPow = ( Math.Min( lv, maxLv ) - 1) * 100 + ( Math.Max(0, lv-maxLv) * tbl.getGradeupPowUpRate(id));
            // The cost limit is the table value plus the grade-up bonus for upgCnt.
            int cost = tbl.getCostLimit(id) + upgBonus.cost;
            
            //将来的に武器のアルマ補正とかで変形ノードが出来そうだから点数は武器に持たせない方がいいはず
            ParameterTable.IArray<int> longattrMin = tbl.getLongAttrMin(id);
            ParameterTable.IArray<int> longattrMax = tbl.getLongAttrMax(id);
            short[] longattr = new short[longattrMin.Count];
            for(int i=0; i<longattr.Length; i++)
            {
                // Attributes use the same interpolation per element. The array length comes from
                // the min array.
                longattr[i] = (short)( longattrMin[i] + ( longattrMax[i] - longattrMin[i] ) * runPow / maxPow );
            }
            
            ParameterTable.IArray<int> shortattrMin = tbl.getShortAttrMin(id);
            ParameterTable.IArray<int> shortattrMax = tbl.getShortAttrMax(id);
            short[] shortattr = new short[shortattrMin.Count];
            for(int i=0; i<shortattr.Length; i++)
            {
                shortattr[i] = (short)( shortattrMin[i] + ( shortattrMax[i] - shortattrMin[i] ) * runPow / maxPow );
            }
            
            
            return new UserData.LvData(
                parent,
                (short)lv,
                exp,
                (short)( hpMin   + (   hpMax - hpMin ) * runPow / maxPow ),
                (short)( lAtkMin + ( lAtkMax - lAtkMin ) * runPow / maxPow ),
                longattr,
                (short)( sAtkMin + ( sAtkMax - sAtkMin ) * runPow / maxPow ),
                shortattr,
                (short)( defMin  + (  defMax - defMin ) * runPow / maxPow ),
                (short)( spdMin  + (  spdMax - spdMin ) * runPow / maxPow ),
                
                (short)upgCnt,
                (short)( upgCnt + (short)tbl.getMaxLv(id) ),
                psvSkl,
                (short)cost,
                (short)0
            );
            
        }
        public override string getQualType()
        {
            return null;
        }

        /// <summary>
        /// Applies a fresh unit record to this character. A record for a different unit id stops
        /// with an error and changes nothing.
        /// </summary>
        public void updateByWebApi( WebApi.Decoder.CommonUnitV2Type data )
        {
            if( data.UnitId.cnv() != Id )
            {
                Error.stop();
                return;
            }
            setBaseParamFromLevel(
                Id,
                (int)data.Level,
                (int)data.GradeupCount,
                data.Exp,
                data.PassiveSkills.cnv(),
                0
            );
            // Clears every slot, then re-adds the record's accessories in order. Region overlaps
            // among them resolve with later entries winning.
            removeAccessory();
            foreach( string acs in data.AccessoryIds ){
                addAccessory( acs.cnv() );
            }
            setCostume(
                data.CostumeId.cnv()
            );
            
            {
                var user = UserStatus.Instance;
                // Armament is always looked up from the user's lists, and setArma then settles the
                // series and any default pieces.
                setArma(
                    user.weaponList.getUnique( data.ShootingWeaponNumber, Weapon_BaseTableAccessor.Category.Long,  Id, withError: true ),
                    user.weaponList.getUnique( data.CombatWeaponNumber,   Weapon_BaseTableAccessor.Category.Short, Id, withError: true ),
                    user.equipmentList.getUnique( data.ArmNumber, Equipment_BaseTableAccessor.Category.Arm, Id, withError: true ),
                    user.equipmentList.getUnique( data.LegNumber, Equipment_BaseTableAccessor.Category.Leg, Id, withError: true )
                );
                setSpSkill(
                    data.SpSkillId.cnv()
                );
            }
        }

        protected override UserData.LvData getBaseParamFromLevelCore( uint id, int lv, int upgCnt, long exp, uint[] psvSkl, short quality )
        {
            // Caches the grade-up bonus before delegating, so UpgBonus matches the level data
            // being built.
            upgBonus_ = Singleton<Chara_Gradeup_BonusTableAccessor>.Instance.get( Singleton<Chara_BaseTableAccessor>.Instance.getGradeupBonusPatternType( id ), (short)upgCnt );
            return getBaseParamFromLevel( this, id, lv, upgCnt, exp, psvSkl );
        }

        /// <summary>
        /// The armament is settled first. The special skill and costume then get their defaults for
        /// 0. Accessories are added one by one, so overlapping region masks leave only the later
        /// entry.
        /// </summary>
        private void setupCore(
            int reliability = 0,
            uint costume = 0,
            uint[] accessories = null,
            Wep wepShort = null,
            Wep wepLong = null,
            Equip armEquip = null,
            Equip legEquip = null,
            uint spSkill = 0
        ){
            reliability_ = reliability;

            wepShort_ = wepShort;
            wepLong_ = wepLong;
            armEquip_ = armEquip;
            legEquip_ = legEquip;
            
            // Passing null derives the series from the given pieces and fills any gaps with
            // defaults.
            setupArmaSeriesAndDefaultArma(null);
            
            setSpSkill( spSkill );
            setCostume( costume );
            
            if( accessories != null )
            {
                foreach( uint acs in accessories )
                {
                    addAccessory(acs);
                }
            }
        }
        
        // アバター用装飾品IDリストを作成
        // <param name="acs1">無視フラグONのとき NULL を指定する
        public static string[] rebuildAllAcsList( uint costumeId, string acs1, string acs2 )
        {
            ParameterTable.IArray<uint> dfCosAcsIds = Singleton<Costume_BaseTableAccessor>.Instance.getDefaultAccessories( costumeId );
            var accTbl = Singleton<Accessory_BaseTableAccessor>.Instance;
            
            // 有効な装飾品を全て登録
            var strLst = new System.Collections.Generic.List<string>();
            if( !string.IsNullOrEmpty(acs1) ){
                strLst.Add( acs1 );
            }
            if( !string.IsNullOrEmpty(acs2) ){
                strLst.Add( acs2 );
            }

            foreach( uint defAcsId in dfCosAcsIds )
            {
                if( defAcsId == 0 ) continue;
                uint defRM = accTbl.getRegionMask( defAcsId );
                bool isOverlap = false;
                foreach( string ost in strLst )
                {
                    uint ov = defRM & accTbl.getRegionMask(ost);
                    if( ov == 0 ) continue;
                    isOverlap = true;
                    break;
                }
                if( isOverlap ) continue;
                // Defaults are stored as key strings, so the result mixes caller strings and table
                // keys.
                strLst.Add( accTbl.getKeyFromHash( defAcsId ) );
            }

            return strLst.ToArray();
        }
        /// <summary>
        /// Rebuilds the derived list from the slots, dropping zero ids. It must be called after
        /// every slot change.
        /// </summary>
        void rebuildAllAcsList()
        {
            allAcsList_.Clear();
            foreach( uint id in acsSlots_ )
            {
                if( id == 0 ) continue;
                allAcsList_.Add( id );
            }
        }

        /// <summary>
        /// アルマ変更処理のコア処理
        /// </summary>
        /// <param name="forceArmaSer">アルマ系統を強制的に指定(例外的なケースで使用してください)</param>
        void setArmaCore(
            bool showSeriesChangedSB,
            Armament_SeriesTableAccessor.Series? forceArmaSer = null
        )
        {
            var oldArmaSeries = armaSeries_;
            setupArmaSeriesAndDefaultArma( forceArmaSer );
            // The message is shown only when the flag is set and the series actually changed.
            if( showSeriesChangedSB && armaSeries_ != oldArmaSeries ){
                Common.Snackbar.Root.show( Configs.getMessageStr("SYSTEM_MSG_ARMA_SERIES_CHANGED"), false );
            }
            return;
        }
        void setupArmaSeriesAndDefaultArma(
            Armament_SeriesTableAccessor.Series? forceArmaSer = null
        )
        {
            //デフォルト腕は削除
            if( wepLong_?.IsDefault ?? true ){
                wepLong_ = null;
            }
            if( wepShort_?.IsDefault ?? true ){
                wepShort_ = null;
            }
            if( armEquip_?.IsDefault ?? true ){
                armEquip_ = null;
            }
            if( legEquip_?.IsDefault ?? true ){
                legEquip_ = null;
            }

            if( forceArmaSer == null )
            {
                // 有効な装備からアルマ系統を決める
                armaSeries_ = Armament_SeriesTableAccessor.getSeries( Singleton<Chara_BaseTableAccessor>.Instance.getArmaSeriesId( Id ) );
                if( wepLong_ != null ) armaSeries_ = wepLong_.Series;
                if( wepShort_ != null ) armaSeries_ = wepShort_.Series;
                if( armEquip_ != null ) armaSeries_ = armEquip_.Series;
                if( legEquip_ != null ) armaSeries_ = legEquip_.Series;
            }
            else
            {
                armaSeries_ = forceArmaSer.Value;
            }

            //同一系統じゃないやつは削除
            if( wepLong_ != null && wepLong_.Series != armaSeries_ ) wepLong_ = null;
            if( wepShort_ != null && wepShort_.Series != armaSeries_ ) wepShort_ = null;
            if( armEquip_ != null && armEquip_.Series != armaSeries_ ) armEquip_ = null;
            if( legEquip_ != null && legEquip_.Series != armaSeries_ ) legEquip_ = null;

            // 足りない装備をデフォルト覚醒データで補完
            var user = UserStatus.Instance;
            if( wepLong_ == null )
            {
                wepLong_ = user.weaponList.getDefault( armaSeries_, Weapon_BaseTableAccessor.Category.Long, Id, withError: true );
            }
            if( wepShort_ == null )
            {
                wepShort_ = user.weaponList.getDefault( armaSeries_, Weapon_BaseTableAccessor.Category.Short, Id, withError: true );
            }
            if( armEquip_ == null )
            {
                armEquip_ = user.equipmentList.getDefault( armaSeries_, Equipment_BaseTableAccessor.Category.Arm, Id, withError: true );
            }
            if( legEquip_ == null )
            {
                legEquip_ = user.equipmentList.getDefault( armaSeries_, Equipment_BaseTableAccessor.Category.Leg, Id, withError: true );
            }
        }

        /// <summary>
        /// Returns the limit counts for the arm piece's skill, the leg piece's skill and the
        /// special skill. Both equipment slots must be set.
        /// </summary>
        public void calcSkillCount( out int topsSkillMax, out int btmsSkillMax, out int spSkillMax )
        {
			topsSkillMax = getSkillCnt(armEquip_);
			btmsSkillMax = getSkillCnt(legEquip_);
			spSkillMax = getSpSkillCnt();
        }

        /// <summary>
        /// Computes ceil(lim + lim*pct + cnt) from the character's passive skills and the piece's
        /// memoca, floored at 0. For example, with lim 2, passive +50% and +1, and no memoca, the
        /// result is 2 + (2*0.5 + 1) = 4.
        /// </summary>
        private int getSkillCnt( Equip equip ){
			float em = 0;
			float ec = 0;
			Equipment_BaseTableAccessor equTbl = Singleton<Equipment_BaseTableAccessor>.Instance;
			string act = equTbl.getActiveSkill( equip.Id );
			SkillactiveTableAccessor actsklTbl = Singleton<SkillactiveTableAccessor>.Instance;
			// Only bonuses whose detail category equals this skill's category count.
			string targetCat = actsklTbl.getDetailCategoryName(act);
			float lim = actsklTbl.getActivateLimit(act);

			if (this != null)
			{
				float wm = 0;
				float wc = 0;
				// The character's unlocked passive skills supply the first bonus.
				uint[] psvSkl = LvData.PsvSkills;
				getAddCounts(psvSkl, targetCat, ref wm, ref wc);

				ec = lim * wm + wc;
			}

			if (0 < equip.MemocaSlotNum)
			{
				MemocaTableAccessor memoTbl = Singleton<MemocaTableAccessor>.Instance;
				// Empty memoca slots become 0, which getAddCounts skips.
				uint[] mrs = new uint[equip.MemocaSlotNum];
				for (int i = 0; i < equip.MemocaSlotNum; ++ i)
				{
					uint mid = equip.getMemoca(i);
					uint pid = 0;
					if (mid != 0)
					{
						pid = memoTbl.getPassiveSkillId(mid).cnv();
					}
					mrs[i] = pid;
				}
				float mem = 0;
				float mec = 0;
				getAddCounts( mrs, targetCat, ref mem, ref mec );
				em = lim * mem + mec;
			}
			

			float retVal = lim + ec + em;
			
			return Mathf.Max(0, Mathf.CeilToInt( retVal ));
        }

        /// <summary>
        /// Adds to the ref arguments without resetting them, so callers start from 0. Only skills
        /// with a check timing of 1 and a detail list contribute.
        /// </summary>
        private void getAddCounts( uint[] psvSkills, string targetCat, ref float addPct, ref float addCnt ){
			SkilldetailTableAccessor detTbl = Singleton<SkilldetailTableAccessor>.Instance;
			SkillpassiveTableAccessor psvTbl = Singleton<SkillpassiveTableAccessor>.Instance;
			for (int i = 0; i < psvSkills.Length; i ++)
			{
				uint psvSklId = psvSkills[i];
				if (psvSklId <= 0)
				{
					continue;
				}
				int checkTiming = psvTbl.getCheckTiming(psvSklId);
				// Passive skills with any other check timing are ignored for limit counts.
				if (checkTiming != 1)
				{
					continue;
				}
				ParameterTable.IArray<uint> detSkls = psvTbl.getDetailList(psvSklId);
				if (detSkls == null)
				{
					continue;
				}
				for (int j = 0; j < detSkls.Count; j ++)
				{
					uint dskl = detSkls[j];
					string detCat = detTbl.getValueStr(dskl);
					if (detCat != targetCat)
					{
						continue;
					}
					int type = (int)detTbl.getType(dskl);
					float value = detTbl.getValue(dskl);
					if (type == (int)ActiveSkillCat.AddPct)
					{
						// Percent values are stored as whole numbers, so 50 becomes 0.5.
						addPct += value * 0.01f;
					}
					else if (type == (int)ActiveSkillCat.AddCnt)
					{
						addCnt += value;
					}
				}
			}
        }

        /// <summary>
        /// Detail type codes compared against getType. Other types are ignored.
        /// </summary>
        enum ActiveSkillCat{
            AddCnt = 1501,
            AddPct = 1506,
        }

        /// <summary>
        /// A negative activation limit returns -1 without applying any bonus.
        /// </summary>
        private int getSpSkillCnt(){
	        SkillactiveTableAccessor actsklTbl = Singleton<SkillactiveTableAccessor>.Instance;
			float lim = actsklTbl.getActivateLimit(spSklId_);
            if( lim < 0 ){
                return -1;
            }

            Func<Chara,Chara_Gradeup_BonusTableAccessor.BonusInfo> calcUpgBonus = (Chara ch) => Singleton<Chara_Gradeup_BonusTableAccessor>.Instance.get(
                    Singleton<Chara_BaseTableAccessor>.Instance.getGradeupBonusPatternType( ch.Id ),
                    ch.LvData.UpgCnt
                )
            ;
            
            Func<Chara,int> calcSpSkillCnt = (Chara ch) => {
                // Uses the cached bonus when present and otherwise computes it from the grade-up
                // count.
                var upgBonus = ch.UpgBonus ?? calcUpgBonus(ch);
                // Scales round(lim*100) by spStockPer, then divides by 10000 rounding up. For
                // example, lim 1.5 with spStockPer 100 gives 15000, and (15000 + 9999) / 10000 =
                // 2.
                return (((int)(Mathf.RoundToInt(lim * 100f) * upgBonus.spStockPer) + 9999) / 10000);
            };
            return calcSpSkillCnt( this );
        }
        
        private Wep wepShort_;
        private Wep wepLong_;
        private Equip armEquip_;
        private Equip legEquip_;
        private uint spSklId_;
        private uint costumeId_;
        private Armament_SeriesTableAccessor.Series armaSeries_;
        private int reliability_;
        private ReadOnlyCollection<uint> acsSlotsROC_;
        /// <summary>
        /// May hold zero entries after unpack. allAcsList_ is derived from it by rebuildAllAcsList.
        /// </summary>
        private System.Collections.Generic.List<uint> acsSlots_ = new System.Collections.Generic.List<uint>();
        private System.Collections.Generic.List<uint> allAcsList_ = new System.Collections.Generic.List<uint>();
        private long createdAt_;
        private Chara_Gradeup_BonusTableAccessor.BonusInfo upgBonus_;
    }
}
