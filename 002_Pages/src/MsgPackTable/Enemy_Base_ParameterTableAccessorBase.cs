/*
 * Reads rows that carry a string id and a list of uint values. Each row is fetched by string key
 * or uint hash through the inherited get. A missing row gives string.Empty or null, and reset must
 * have bound the table in the constructor.
 */
using System;

namespace MsgPackTable { 
public class Enemy_Base_ParameterTableAccessorBase : MsgPackTableAccessorBase 
{

    public  Enemy_Base_ParameterTableAccessorBase(string  tableName, bool  isResources = false)
    {
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public ParameterTable.IArray<uint> getFrontierChangeEnemyIds( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // Wraps the stored array as MsgPackArray<uint>, creating a new wrapper on each call.
        return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)(mapValue[(uint)436673153u]));
    }
    
    /// <summary>
    /// These are the same reads, keyed by a precomputed uint hash.
    /// </summary>
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public ParameterTable.IArray<uint> getFrontierChangeEnemyIds( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)(mapValue[(uint)436673153u]));
    }
    
}

}
