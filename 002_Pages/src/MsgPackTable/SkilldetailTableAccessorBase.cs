/*
 * Reads columns of one row from a third table in the same way. The constructor passes the name,
 * with ".json" appended, to reset. Each getter fetches a ParameterTable.Map through get by string
 * key or uint keyHash, returns a typed default when the row is null, and otherwise indexes the row
 * with a fixed uint field key. Id, name and description use the same field keys as in
 * SkillactiveTableAccessorBase.
 */
using System;

namespace MsgPackTable
{
public class SkilldetailTableAccessorBase : MsgPackTableAccessorBase
{

public SkilldetailTableAccessorBase(string tableName, bool isResources=false)
{
reset(tableName + ".json", tableName, isResources);
}
public string getId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3208210256u];
}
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
/// getNotify and getHudIconId are plain string fields, each returning string.Empty for a missing
/// row.
/// </summary>
public string getNotify (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[561769928u];
}
public string getHudIconId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[643221083u];
}
/// <summary>
/// getTag, getTagPriority and getType all convert to int and return 0 for a missing row, so a
/// stored 0 looks the same as absence.
/// </summary>
public int getTag (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[59357059u]);
}
public int getTagPriority (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[3718869670u]);
}
public int getType (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[2363381545u]);
}
/// <summary>
/// getValue and getValueStr read two different field keys. The string is a separate stored cell,
/// not a formatted copy of the float.
/// </summary>
public float getValue (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[494360628u]);
}
public string getValueStr (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[4219640715u];
}
/// <summary>
/// Returns null rather than an empty array for a missing row. The elements are typed as int through
/// the generic argument.
/// </summary>
public ParameterTable.IArray<int> getTarget (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)e[1181691900u]);
}

/// <summary>
/// The uint-keyed overloads below repeat each field with the same keys and defaults as the
/// string-keyed ones above.
/// </summary>
public string getId (uint keyHash)
{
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
public string getNotify (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[561769928u];
}
public string getHudIconId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[643221083u];
}
public int getTag (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[59357059u]);
}
public int getTagPriority (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[3718869670u]);
}
public int getType (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[2363381545u]);
}
public float getValue (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0f;
    }
    return PMath.NumericalConvert.ToSingle(e[494360628u]);
}
public string getValueStr (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[4219640715u];
}
public ParameterTable.IArray<int> getTarget (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    // Builds a new MsgPackArray on every call, just as getTarget(string) does.
    return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)e[1181691900u]);
}
}

}
