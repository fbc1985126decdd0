/*
 * Reads columns of one row from a second table through the same base-class lookup. The constructor
 * passes the name to reset. Each getter fetches a row with get, returns a default when the row is
 * null, and otherwise reads a fixed field key. The id shares its key with the other two accessors,
 * and the float list is wrapped in a MsgPackArray.
 */
using System;

namespace MsgPackTable
{
public class SkillactiveextensionTableAccessorBase : MsgPackTableAccessorBase
{

public SkillactiveextensionTableAccessorBase(string tableName, bool isResources=false)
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
/// <summary>
/// Byte-valued, so limited to 0 to 255. The command id after it is read as int.
/// </summary>
public byte getCategoryFinishMove (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[2615272517u]);
}
public int getFinishMoveCommandId (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[658407574u]);
}
public ParameterTable.IArray<float> getFinishMoveEndTime (string key) 
{
    ParameterTable.Map e = get(key);
    if (e == null)
    {
        return null;
    }
    // Null for a missing row, not an empty array. Each call builds a new wrapper.
    return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)e[3720193834u]);
}

public string getId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return string.Empty;
    }
    return (string)e[3208210256u];
}
public byte getCategoryFinishMove (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToByte(e[2615272517u]);
}
public int getFinishMoveCommandId (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return 0;
    }
    return PMath.NumericalConvert.ToInt32(e[658407574u]);
}
public ParameterTable.IArray<float> getFinishMoveEndTime (uint keyHash)
{
    ParameterTable.Map e = get(keyHash);
    if (e == null)
    {
        return null;
    }
    return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)e[3720193834u]);
}
}

}
