/*
 * Builds enemy parameter records from a table accessor keyed by hash. An entry with an empty base
 * id is read field by field. An entry with a base id is first built from its base, recursively.
 * Each of its own fields then replaces the inherited one only when an assignIfValid helper judges
 * it set: a non-empty string or collection, or a number other than a marker, which is zero unless
 * another is given. getBattleParam supplies the battle stats and flags any mismatch in the
 * accessor's access counter. getMaxHPAndRisingHPRecursion applies the same base-then-override rule
 * to the two hit point values alone.
 */
using System.Collections.Generic;
using System.Linq;
using BattleParamEn = UnitBattleParam.BattleParamEn;

internal static class EnemyParamsExtension
{
    /// <summary>
    /// 敵パラメータからBattleParamEnを構築して返す.
    /// </summary>
    public static BattleParamEn getBattleParam(this EnemyparameterTableAccessor acc, uint hash)
    {
        var result = new BattleParamEn();
        // Records the accessor's access counter so the nine getter calls below can be checked
        // against it.
        var accessCount = acc.AccessCount;
        result.maxHitPoint = acc.getHp(hash);
        result.maxChargeHitPoint = acc.getChargeHp(hash);
        result.baseAttack = acc.getAttack(hash);
        result.baseDefence = acc.getDefence(hash);
        result.attrAttack = acc.getAttrAttack(hash);
        result.shortWepResistType = acc.getShortWepResistType(hash);
        result.shortWepResist = acc.getShortWepResist(hash);
        result.longWepResistType = acc.getLongWepResistType(hash);
        result.longWepResist = acc.getLongWepResist(hash);
        // Each of the nine getters above is expected to raise AccessCount by exactly one. For
        // example, a counter of 40 before must read 49 here; any other value marks the result
        // invalid. The rising getters after this line are not counted.
        result.isValidationError = accessCount + 9 != acc.AccessCount; // getとAccessCountが対になっているか確認

        result.risingHitPoint = acc.getRisingHp(hash);
        result.risingChargeHitPoint = acc.getRisingChargeHp(hash);
        result.risingAttack = acc.getRisingAttack(hash);
        result.risingDefence = acc.getRisingDefence(hash);
        result.risingAttrAttack = acc.getRisingAttrAttack(hash);

        //属性耐性
        var keyList = UnitBattleParam.getResistAttributeKeyList();
        // Resist ratios are matched to attribute keys by position. Entry i of the table array goes
        // to key i, and only if that key already exists in the result's dictionary. Keys past the
        // end of the array keep their defaults, and extra array entries are ignored.
        var list = acc.getRegistAry(hash);
        if (list != null && 0 < list.Count)
        {
            for (int i = 0; i < keyList.Count; i++)
            {
                if (i < list.Count)
                {
                    var key = keyList[i];
                    if (result.attrResistList.ContainsKey(key))
                    {
                        result.attrResistList[key] = list[i];
                    }
                }
            }
        }
        else
        {
            // A null or empty array empties the dictionary, so such an entry has no attribute
            // resists at all rather than default ones.
            result.attrResistList.Clear();
        }

        return result;
    }


    /// <summary>
    /// 敵IDから敵パラメータデータを構築して返す.
    /// </summary>
    public static EnemyParams convert(this EnemyparameterTableAccessor acc, string enemyId)
    {
        // Resolves the id to its hash and delegates to the hash overload with depth zero.
        var hash = acc.getHashFromKey(enemyId);
        return convert(acc, hash);
    }

    /// <summary>
    /// ハッシュから敵パラメータデータを構築して返す.
    /// </summary>
    public static EnemyParams convert(this EnemyparameterTableAccessor acc, uint hash, int depth = 0)
    {
        // A non-empty base id means this entry inherits from another table entry. The base hash is
        // looked up before that check but is used only in the inheriting branch.
        var baseId = acc.getBaseId(hash);
        var baseHash = acc.getHashFromKey(baseId);
        EnemyParams param;
        if (string.IsNullOrEmpty(baseId))
        {
            // Root entry: every field is read directly, zeros and empty lists included. The link
            // column packs two values. The hundreds give hitPriority and the remainder gives the
            // link type; for example, 305 gives priority 3 and link 5, because the byte cast
            // truncates 3.05.
            param = new EnemyParams
            {
                enemyId = acc.getId(hash),

                icon = acc.getIcon(hash),
                udIcon = acc.getUdIcon(hash),
                model = acc.getModel(hash),
                category = (EnemyParams.Category) acc.getCategory(hash),
                type = (EnemyParams.Type) acc.getType(hash),
                attribute1st = acc.getAttribute1st(hash),
                attribute2nd = acc.getAttribute2nd(hash),
                weakAttr = acc.getWeakAttr(hash),
                mass = acc.getMass(hash),
                smashScore = acc.getSmashScore(hash),
                skillPointRatio = acc.getSkillPointRatio(hash),
                param = getBattleParam(acc, hash),
                correct = acc.getCorrect(hash),
                shotList = acc.getShot(hash).ToList(),
                actionSpawn = acc.getActionSpawn(hash).ToList(),
                actionLeave = acc.getActionLeave(hash).ToList(),
                actionMain = acc.getActionMain(hash).ToList(),
                actionPath = acc.getActionPath(hash).ToList(),
                logicIds = acc.getLogic(hash).ToList(),
                targetNodes = acc.getTargetNode(hash).ToList(),
                targetRadius = acc.getTargetRadius(hash).ToList(),
                childIds = acc.getChildIds(hash).ToList(),
                childNodes = acc.getChildNodes(hash).ToList(),
                hitPriority = (byte) (acc.getLink(hash)/100f),
                link = (EnemyLinkType) (byte) (acc.getLink(hash)%100f),
                childChain = (int) acc.getChildChain(hash),
                spawnLimit = (int) acc.getSpawnLimit(hash),
                effectNode = acc.getEffectNode(hash),
                shieldType = (EnemyParams.ShieldType) acc.getShieldType(hash),
                shieldAngle = acc.getShieldAngle(hash),
                cameraDist = acc.getCameraDist(hash),
                cameraStart = acc.getCameraStart(hash),
                cameraFix = acc.getCameraFix(hash),
                demoCameras = acc.getDemoCameras(hash).ToList(),
                badStatusResist = acc.getBadStatusResist(hash),
                registIcons = acc.getRegistIcons(hash).toArray(),
                overrideMaskId = acc.getOverrideMaskId(hash),
                bonusBuffId = acc.getBonusBuffId(hash)
            };
            // The limit-break name is set only when a message key exists; otherwise limitBreakName
            // is left unset.
            var msgKey = acc.getLimitAttackName(hash);
            if (!string.IsNullOrEmpty(msgKey))
            {
                param.limitBreakName = Configs.getMessageStr(msgKey);
            }
        }
        else
        {
            // typeInt is scratch space shared by every enum override below. Each assignIfValid
            // call writes it only for a non-zero value, and the following branch reads it only
            // when that call succeeds.
            var typeInt = 0;
            var ratio = 0.0f;
            // Builds the full base record first, which can itself recurse through further bases.
            // This entry's own values are then layered on top.
            param = convert(acc, baseHash, depth + 1);
            // The base build ends by copying icon into udIcon when it had no udIcon of its own.
            // Clearing it here stops that copy from counting as a real udIcon, so the final check
            // can fall back to this entry's icon instead.
            if (!param.hasUdIcon)
            {
                param.udIcon = string.Empty;
            }
            // The id is always this entry's own and is never inherited.
            param.enemyId = acc.getId(hash);
            assignIfValid(ref param.icon, acc.getIcon(hash));
            assignIfValid(ref param.udIcon, acc.getUdIcon(hash));
            assignIfValid(ref param.model, acc.getModel(hash));
            if (assignIfValid(ref typeInt, (int) acc.getCategory(hash)))
            {
                param.category = (EnemyParams.Category) typeInt;
            }
            if (assignIfValid(ref typeInt, (int) acc.getType(hash)))
            {
                param.type = (EnemyParams.Type) typeInt;
            }
            assignIfValid(ref param.attribute1st, (int) acc.getAttribute1st(hash));
            assignIfValid(ref param.attribute2nd, (int) acc.getAttribute2nd(hash));
            // weakAttr uses 0xff as its unset marker, so here, unlike the other fields, zero is a
            // valid override.
            assignIfValid(ref param.weakAttr, (int) acc.getWeakAttr(hash), 0xff);
            assignIfValid(ref param.mass, acc.getMass(hash));
            assignIfValid(ref param.smashScore, acc.getSmashScore(hash));
            assignIfValid(ref param.skillPointRatio, acc.getSkillPointRatio(hash));

            // Battle stats are rebuilt for this entry alone and merged one stat at a time, so a
            // zero in this entry keeps the base value.
            var bp = getBattleParam(acc, hash);
            assignIfValid(ref param.param.attrAttack, bp.attrAttack);
            var list = bp.attrResistList;
            // Only keys present in this entry's resist dictionary replace inherited ratios.
            // getBattleParam empties that dictionary when the entry has no resist array, and then
            // every inherited ratio is kept.
            if (list.Count > 0)
            {
                foreach (var key in Common.Attribute.List)
                {
                    if (list.TryGetValue(key, out ratio))
                    {
                        param.param.attrResistList[key] = ratio;
                    }
                }
            }
            assignIfValid(ref param.param.baseAttack, bp.baseAttack);
            assignIfValid(ref param.param.baseDefence, bp.baseDefence);
            assignIfValid(ref param.param.maxHitPoint, bp.maxHitPoint);
            assignIfValid(ref param.param.maxChargeHitPoint, bp.maxChargeHitPoint);
            assignIfValid(ref param.param.risingAttack, bp.risingAttack);
            assignIfValid(ref param.param.risingAttrAttack, bp.risingAttrAttack);
            assignIfValid(ref param.param.risingDefence, bp.risingDefence);
            assignIfValid(ref param.param.risingHitPoint, bp.risingHitPoint);
            assignIfValid(ref param.param.risingChargeHitPoint, bp.risingChargeHitPoint);
            assignIfValid(ref param.param.shortWepResistType, bp.shortWepResistType);
            assignIfValid(ref param.param.shortWepResist, bp.shortWepResist);
            assignIfValid(ref param.param.longWepResistType, bp.longWepResistType);
            assignIfValid(ref param.param.longWepResist, bp.longWepResist);
            assignIfValid(ref param.correct, acc.getCorrect(hash));
            // Lists are replaced whole: a non-empty list replaces the inherited one entirely, and
            // an empty list keeps it. Lists are never merged element by element.
            assignIfValid(ref param.shotList, acc.getShot(hash).ToList());
            assignIfValid(ref param.actionSpawn, acc.getActionSpawn(hash).ToList());
            assignIfValid(ref param.actionLeave, acc.getActionLeave(hash).ToList());
            assignIfValid(ref param.actionMain, acc.getActionMain(hash).ToList());
            assignIfValid(ref param.actionPath, acc.getActionPath(hash).ToList());
            assignIfValid(ref param.logicIds, acc.getLogic(hash).ToList());
            assignIfValid(ref param.targetNodes, acc.getTargetNode(hash).ToList());
            assignIfValid(ref param.targetRadius, acc.getTargetRadius(hash).ToList());
            assignIfValid(ref param.childIds, acc.getChildIds(hash).ToList());
            assignIfValid(ref param.childNodes, acc.getChildNodes(hash).ToList());
            // Same hundreds/remainder split as in the root branch, here in integer arithmetic; for
            // example, 512 gives priority 5 and link 12. Both fields stay inherited when the link
            // column is zero.
            if (assignIfValid(ref typeInt, (int) acc.getLink(hash)))
            {
                param.hitPriority = (byte) (typeInt/100);
                param.link = (EnemyLinkType) (byte) (typeInt%100);
            }
            // Re-applies the link remainder cast through byte; a zero remainder keeps the value already set.
            assignIfValid(ref param.link, (EnemyLinkType) (byte) ((int) acc.getLink(hash) % 100), _t => (byte) _t, _i => (EnemyLinkType) (byte) _i);
            assignIfValid(ref param.childChain, (int) acc.getChildChain(hash));
            assignIfValid(ref param.spawnLimit, (int) acc.getSpawnLimit(hash));
            assignIfValid(ref param.effectNode, acc.getEffectNode(hash));
            if (assignIfValid(ref typeInt, (int) acc.getShieldType(hash)))
            {
                param.shieldType = (EnemyParams.ShieldType) typeInt;
            }
            assignIfValid(ref param.shieldAngle, acc.getShieldAngle(hash));
            assignIfValid(ref param.cameraDist, acc.getCameraDist(hash));
            assignIfValid(ref param.cameraStart, acc.getCameraStart(hash));
            assignIfValid(ref param.cameraFix, acc.getCameraFix(hash));
            assignIfValid(ref param.demoCameras, acc.getDemoCameras(hash).ToList());
            assignIfValid(ref param.badStatusResist, acc.getBadStatusResist(hash));
            assignIfValid(ref param.registIcons, acc.getRegistIcons(hash).toArray());
            assignIfValid(ref param.overrideMaskId, acc.getOverrideMaskId(hash));
            assignIfValid(ref param.bonusBuffId, acc.getBonusBuffId(hash));
            // msgKey starts empty, so when this entry has no key, the limitBreakName built from
            // the base stays.
            var msgKey = string.Empty;
            assignIfValid(ref msgKey, acc.getLimitAttackName(hash));
            if (!string.IsNullOrEmpty(msgKey))
            {
                param.limitBreakName = Configs.getMessageStr(msgKey);
            }
        }
        // Applies to both branches. A non-empty name key replaces the display name with its
        // message text; otherwise a derived entry keeps its base's display name.
        var name = acc.getName(hash);
        if (!string.IsNullOrEmpty(name))
        {
            var dispName = Configs.getMessageStr(name);
            param.dispName = dispName;
        }
        // Records whether a dedicated udIcon exists before falling back to icon, so a derived
        // build can tell that fallback apart from a real value.
        param.hasUdIcon = !string.IsNullOrEmpty(param.udIcon);
        if (!param.hasUdIcon)
        {
            param.udIcon = param.icon;
        }
        return param;
    }

    /// <summary>
    /// HP,RisingHPを取得する.
    /// </summary>
    public static void getMaxHPAndRisingHPRecursion(this EnemyparameterTableAccessor acc, uint hashId, out float maxHp,
        out float risHp)
    {
        // Follows the base chain to its root. On the way back, each level replaces the hit points
        // only with non-zero values; for example, base hp 1000 with derived hp 0 gives 1000, and
        // derived hp 1500 gives 1500.
        var baseId = acc.getBaseId(hashId);
        if (string.IsNullOrEmpty(baseId))
        {
            maxHp = acc.getHp(hashId);
            risHp = acc.getRisingHp(hashId);
        }
        else
        {
            getMaxHPAndRisingHPRecursion(acc, acc.getHashFromKey(baseId), out maxHp, out risHp);
            assignIfValid(ref maxHp, acc.getHp(hashId));
            assignIfValid(ref risHp, acc.getRisingHp(hashId));
        }
    }

    /// <summary>
    /// Each helper in this family copies value into result only when it is set and returns whether
    /// it copied, so callers can branch on success. For strings, null or empty keeps the current
    /// value.
    /// </summary>
    private static bool assignIfValid(ref string result, string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            result = value;
            return true;
        }
        return false;
    }

    private static bool assignIfValid(ref byte result, byte value, byte invalid = 0)
    {
        if (value != invalid)
        {
            result = value;
            return true;
        }
        return false;
    }

    private static bool assignIfValid(ref int result, int value, int invalid = 0)
    {
        if (value != invalid)
        {
            result = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses exact float comparison, so only a value of exactly the marker, normally 0, counts as
    /// unset.
    /// </summary>
    private static bool assignIfValid(ref float result, float value, float invalid = 0f)
    {
        if (value != invalid)
        {
            result = value;
            return true;
        }
        return false;
    }

    private static bool assignIfValid(ref uint result, uint value, uint invalid = 0)
    {
        if (value != invalid)
        {
            result = value;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Routes any type through the int overload with the two converters. The value and the marker
    /// are both converted to int, and the result is converted back only when they differ. With the
    /// default marker and an enum, zero means unset.
    /// </summary>
    private static bool assignIfValid<T>(ref T result, T value, System.Func<T, int> toInt, System.Func<int, T> toT,
        T invalid = default(T))
    {
        var intResult = 0;
        if (!assignIfValid(ref intResult, toInt(value), toInt(invalid)))
        {
            return false;
        }
        result = toT(intResult);
        return true;
    }

    /// <summary>
    /// Arrays and lists count as set only when non-null and non-empty. The reference is stored, not
    /// a copy.
    /// </summary>
    private static bool assignIfValid<T>(ref T[] result, T[] value)
    {
        if (value != null && value.Length > 0)
        {
            result = value;
            return true;
        }
        return false;
    }

    private static bool assignIfValid<T>(ref List<T> result, List<T> value)
    {
        if (value != null && value.Count > 0)
        {
            result = value;
            return true;
        }
        return false;
    }
}
