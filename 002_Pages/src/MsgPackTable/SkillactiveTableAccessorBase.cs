/*
 * Reads single columns of one row from a table held by MsgPackTableAccessorBase. The constructor
 * hands the table name to reset. After that, every getter follows the same path: get finds a
 * ParameterTable.Map row, either by string key or by uint keyHash. A null row yields a default for
 * the return type. Otherwise the row is indexed with a fixed uint field key, and the value is
 * cast, converted through PMath.NumericalConvert, or wrapped in a MsgPackArray. The string and
 * uint overloads of each getter use the same field key, so for the same row they differ only in
 * how the row is found.
 */
using System;

namespace MsgPackTable
{
/// <summary>
/// Declares no fields of its own. The loaded rows and the lookup done by get belong to
/// MsgPackTableAccessorBase, so each getter here only chooses a field key and a result type.
/// </summary>
public class SkillactiveTableAccessorBase : MsgPackTableAccessorBase
{

/// <summary>
/// isResources defaults to false and is passed on unchanged. Every getter depends on reset having
/// run first, and calling it here guarantees that before any getter can be reached.
/// </summary>
public SkillactiveTableAccessorBase(string tableName, bool isResources=false)
{
reset(tableName + ".json", tableName, isResources);
}
/// <summary>
/// String-key form. getId(uint) further down reads the same field key, 3208210256u, so both return
/// the same value once they land on the same row.
/// </summary>
public string getId (string key) 
{
    ParameterTable.Map e = get(key);
    // A null row means get found nothing for the key. String getters then answer string.Empty
    // rather than null, so the result alone cannot tell a missing row from a stored empty string.
    if (e == null)
    {
        return string.Empty;
    }
    // The same field key is used by getId in the extension and detail accessors, so all three
    // tables keep their id under one key. String cells are read with a plain (string) cast, while
    // numeric cells go through NumericalConvert.
    return (string)e[3208210256u];
}
/// <summary>
/// getName and getDesc use the same field keys, 1579384326u and 196455508u, as the getters of the
/// same names in SkilldetailTableAccessorBase.
/// </summary>
public string getName (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1579384326u];
}
public string getDesc (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[196455508u];
}
/// <summary>
/// getParamDesc reads its own field key, separate from getDesc, so the two texts are stored
/// independently.
/// </summary>
public string getParamDesc (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1507132713u];
}
/// <summary>
/// Numeric getters return 0 for a missing row. A stored 0 gives the same result, so 0 does not
/// prove the row exists.
/// </summary>
public byte getRare (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    // Converted with PMath.NumericalConvert.ToByte rather than a cast, and the result lies within
    // the byte range 0 to 255.
    return PMath.NumericalConvert.ToByte(e[2310445247u]);
}
/// <summary>
/// getDetailCategoryName is a string field. The numeric category comes separately from
/// getEffectCategory under a different key.
/// </summary>
public string getDetailCategoryName (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3208602063u];
}
public int getEffectCategory (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    // Returned as int, which is wider than the byte used by getRare and the two attribute getters.
    return PMath.NumericalConvert.ToInt32(e[2629363654u]);
}
/// <summary>
/// getButtonIcon, getIcon and getSpLogo each read a separate string field. They share the
/// string.Empty default for a missing row.
/// </summary>
public string getButtonIcon (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2278784169u];
}
public string getIcon (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1704208859u];
}
public string getSpLogo (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2690569266u];
}
/// <summary>
/// The one field read as sbyte, so its values run from -128 to 127 and can be negative. The
/// missing-row default 0 falls inside that range.
/// </summary>
public sbyte getAttackType (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToSByte(e[403788153u]);
}
/// <summary>
/// getAttribute1st and getAttribute2nd read two distinct field keys with the same byte conversion.
/// No indexed form takes 1 or 2.
/// </summary>
public byte getAttribute1st (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[1496654447u]);
}
public byte getAttribute2nd (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[3114852430u]);
}
/// <summary>
/// The four id getters from getShotId to getShieldId each return a string from their own field key,
/// with string.Empty for a missing row.
/// </summary>
public string getShotId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3471807636u];
}
public string getAttackId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1406187391u];
}
public string getComboId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[116549101u];
}
public string getShieldId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3569850237u];
}
/// <summary>
/// The six float getters from getEffectTime to getInvincibleTime convert through
/// PMath.NumericalConvert.ToSingle and fall back to 0f when the row is missing.
/// </summary>
public float getEffectTime (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1491551886u]);
}
public float getNeedPoint (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[269411700u]);
}
public float getCoolTime (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[221940633u]);
}
public float getActivateLimit (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1195881912u]);
}
public float getFreezeTime (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[3039429746u]);
}
public float getInvincibleTime (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1585505132u]);
}
/// <summary>
/// getExclusiveInvocation and getIsNolockActivate both return int, not bool. Callers compare the
/// number themselves, and a missing row reads as 0.
/// </summary>
public int getExclusiveInvocation (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[262506260u]);
}
public int getIsNolockActivate (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[2627833644u]);
}
/// <summary>
/// Converted to uint, so the full 32-bit range is kept without a sign. A missing row gives 0, the
/// same number as a row with no bits set.
/// </summary>
public uint getSettingFlags (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToUInt32(e[1448424003u]);
}
/// <summary>
/// getEnterMotionId is a string field with the usual string.Empty default. getLoopTime after it is
/// a float with a 0f default.
/// </summary>
public string getEnterMotionId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[4214518886u];
}
public float getLoopTime (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1896539062u]);
}
/// <summary>
/// getEffSeId and getEffPrefab are separate string fields. Neither depends on the array getters
/// that follow.
/// </summary>
public string getEffSeId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1895639580u];
}
public string getEffPrefab (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[511398351u];
}
/// <summary>
/// First of the seven array getters, which run through getPassiveList. Each returns a typed view
/// over one array cell of the row.
/// </summary>
public ParameterTable.IArray<string> getEffNodes (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        // Array getters return null, not an empty array, for a missing row. Callers must check for
        // null before reading elements, unlike with the string getters.
        return null;
    }
    // Each call constructs a new MsgPackArray around the cell cast to ParameterTable.Array. The
    // element type comes only from the generic argument, string here.
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[3510385099u]);
}
/// <summary>
/// Same wrapping as getEffNodes, but the elements are typed as bool.
/// </summary>
public ParameterTable.IArray<bool> getNodeBaseRotations (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<bool>((ParameterTable.Array)e[133459209u]);
}
/// <summary>
/// Same wrapping again, with float elements.
/// </summary>
public ParameterTable.IArray<float> getNodeEffectScales (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)e[3201682141u]);
}
/// <summary>
/// getNodeEffectIn, getNodeEffectLoop and getNodeEffectOut read three separate string arrays from
/// three field keys.
/// </summary>
public ParameterTable.IArray<string> getNodeEffectIn (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[1088223800u]);
}
public ParameterTable.IArray<string> getNodeEffectLoop (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[2404542859u]);
}
public ParameterTable.IArray<string> getNodeEffectOut (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[9669092u]);
}
/// <summary>
/// Last array getter. It is null for a missing row, like the other six.
/// </summary>
public ParameterTable.IArray<string> getPassiveList (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[390623967u]);
}
/// <summary>
/// The twenty getLiveCamera getters each read their own fixed field key. There is no indexed form,
/// so code that covers every camera has to call each getter by name.
/// </summary>
public string getLiveCamera1 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2790616861u];
}
public string getLiveCamera2 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1063009959u];
}
public string getLiveCamera3 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1213926961u];
}
public string getLiveCamera4 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3594492818u];
}
public string getLiveCamera5 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2704845572u];
}
public string getLiveCamera6 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[942799550u];
}
public string getLiveCamera7 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1328990760u];
}
public string getLiveCamera8 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3750352825u];
}
public string getLiveCamera9 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2827937583u];
}
public string getLiveCamera10 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2541479575u];
}
public string getLiveCamera11 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3766277633u];
}
public string getLiveCamera12 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2037745595u];
}
public string getLiveCamera13 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[242399021u];
}
public string getLiveCamera14 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2417369742u];
}
public string getLiveCamera15 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3876655640u];
}
public string getLiveCamera16 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2115519394u];
}
public string getLiveCamera17 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[153056052u];
}
public string getLiveCamera18 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2577428133u];
}
public string getLiveCamera19 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[4003946035u];
}
/// <summary>
/// Highest-numbered camera getter. Another camera would need its own field key in both a string
/// overload and a uint overload.
/// </summary>
public string getLiveCamera20 (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3159799124u];
}
/// <summary>
/// Last field of the string-key family. The uint-key family below repeats every field in the same
/// order with the same field keys.
/// </summary>
public string getNpcAI (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[669805732u];
}

/// <summary>
/// Finds the row through the uint overload of get instead of a string key. The field read and the
/// empty default match getId(string).
/// </summary>
public string getId (uint keyHash)
{
    // When get(keyHash) returns null, the same default applies as for an unknown string key in the
    // matching overload.
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3208210256u];
}
public string getName (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1579384326u];
}
public string getDesc (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[196455508u];
}
public string getParamDesc (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1507132713u];
}
/// <summary>
/// Same byte conversion and 0 default as getRare(string). Changing a field key means editing both
/// overloads, or the two lookups will disagree.
/// </summary>
public byte getRare (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[2310445247u]);
}
public string getDetailCategoryName (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3208602063u];
}
public int getEffectCategory (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[2629363654u]);
}
public string getButtonIcon (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2278784169u];
}
public string getIcon (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1704208859u];
}
public string getSpLogo (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2690569266u];
}
/// <summary>
/// As with the string overload, the result can be negative, and a missing row also yields 0.
/// </summary>
public sbyte getAttackType (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToSByte(e[403788153u]);
}
public byte getAttribute1st (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[1496654447u]);
}
public byte getAttribute2nd (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[3114852430u]);
}
public string getShotId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3471807636u];
}
public string getAttackId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1406187391u];
}
public string getComboId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[116549101u];
}
public string getShieldId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3569850237u];
}
/// <summary>
/// The float group of the uint family mirrors the string family's keys and its 0f default.
/// </summary>
public float getEffectTime (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1491551886u]);
}
public float getNeedPoint (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[269411700u]);
}
public float getCoolTime (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[221940633u]);
}
public float getActivateLimit (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1195881912u]);
}
public float getFreezeTime (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[3039429746u]);
}
public float getInvincibleTime (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1585505132u]);
}
public int getExclusiveInvocation (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[262506260u]);
}
public int getIsNolockActivate (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[2627833644u]);
}
/// <summary>
/// Same uint conversion as the string overload. A missing row and a stored 0 cannot be told apart
/// here either.
/// </summary>
public uint getSettingFlags (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToUInt32(e[1448424003u]);
}
public string getEnterMotionId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[4214518886u];
}
public float getLoopTime (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[1896539062u]);
}
public string getEffSeId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1895639580u];
}
public string getEffPrefab (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[511398351u];
}
public ParameterTable.IArray<string> getEffNodes (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        // Null, not an empty array, comes back for a missing row, exactly as in
        // getEffNodes(string).
        return null;
    }
    // Builds a fresh wrapper on every call, just like the string overload.
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[3510385099u]);
}
public ParameterTable.IArray<bool> getNodeBaseRotations (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<bool>((ParameterTable.Array)e[133459209u]);
}
public ParameterTable.IArray<float> getNodeEffectScales (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)e[3201682141u]);
}
public ParameterTable.IArray<string> getNodeEffectIn (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[1088223800u]);
}
public ParameterTable.IArray<string> getNodeEffectLoop (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[2404542859u]);
}
public ParameterTable.IArray<string> getNodeEffectOut (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[9669092u]);
}
public ParameterTable.IArray<string> getPassiveList (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)e[390623967u]);
}
/// <summary>
/// Camera getters keyed by uint use the same twenty field keys as their string counterparts.
/// </summary>
public string getLiveCamera1 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2790616861u];
}
public string getLiveCamera2 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1063009959u];
}
public string getLiveCamera3 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1213926961u];
}
public string getLiveCamera4 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3594492818u];
}
public string getLiveCamera5 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2704845572u];
}
public string getLiveCamera6 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[942799550u];
}
public string getLiveCamera7 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[1328990760u];
}
public string getLiveCamera8 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3750352825u];
}
public string getLiveCamera9 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2827937583u];
}
public string getLiveCamera10 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2541479575u];
}
public string getLiveCamera11 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3766277633u];
}
public string getLiveCamera12 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2037745595u];
}
public string getLiveCamera13 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[242399021u];
}
public string getLiveCamera14 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2417369742u];
}
public string getLiveCamera15 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3876655640u];
}
public string getLiveCamera16 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2115519394u];
}
public string getLiveCamera17 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[153056052u];
}
public string getLiveCamera18 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[2577428133u];
}
public string getLiveCamera19 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[4003946035u];
}
public string getLiveCamera20 (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3159799124u];
}
/// <summary>
/// Last getter. Its field key 669805732u has to stay equal to the one in getNpcAI(string) so that
/// both lookups return the same cell.
/// </summary>
public string getNpcAI (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[669805732u];
}
}

}
