/*
 * Reads rows holding four string fields and two numeric lists, one with uint elements and one with
 * ushort elements. Each getter fetches the row through the inherited get, by string key or uint
 * hash, and picks one field by a fixed numeric field key. When the row is absent, text fields fall
 * back to string.Empty and lists to null. The constructor binds the table through reset before any
 * getter is used.
 */
using System;

namespace MsgPackTable { 
public class Dictio_DataTableAccessorBase : MsgPackTableAccessorBase 
{

    public  Dictio_DataTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // A tableName such as "Dictio_Data" is passed to reset both as "Dictio_Data.json" and as
        // the bare name.
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public string getName( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)1579384326u];
    }
    
    public string getDesc( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)196455508u];
    }
    
    public string getShortDesc( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)2443991567u];
    }
    
    public ParameterTable.IArray<uint> getRelIds( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // The array is wrapped as MsgPackArray<uint>, so its elements are read as uint. A missing
        // row returns null rather than an empty list.
        return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)(mapValue[(uint)1625064837u]));
    }
    
    public ParameterTable.IArray<ushort> getRelPows( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // Uses the same wrapping with ushort elements, from a different field key than getRelIds.
        return new ParameterTable.MsgPackArray<ushort>( (ParameterTable.Array)(mapValue[(uint)3281278673u]));
    }
    
    /// <summary>
    /// From here the getters repeat the string-key ones but look the row up by a precomputed uint
    /// hash, reading the same field keys.
    /// </summary>
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public string getName( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)1579384326u];
    }
    
    public string getDesc( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)196455508u];
    }
    
    public string getShortDesc( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)2443991567u];
    }
    
    public ParameterTable.IArray<uint> getRelIds( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<uint>( (ParameterTable.Array)(mapValue[(uint)1625064837u]));
    }
    
    public ParameterTable.IArray<ushort> getRelPows( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<ushort>( (ParameterTable.Array)(mapValue[(uint)3281278673u]));
    }
    
}

}
