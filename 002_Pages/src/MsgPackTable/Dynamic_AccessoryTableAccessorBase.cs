/*
 * Reads rows holding a string id, two further string fields, and three lists whose elements are
 * string, sbyte and float. Getters fetch a row by string key or by uint hash through the inherited
 * get, then pull one field. List fields are wrapped in typed MsgPackArray views. An absent row
 * yields string.Empty for text and null for lists. The constructor must bind the table through
 * reset first.
 */
using System;

namespace MsgPackTable { 
public class Dynamic_AccessoryTableAccessorBase : MsgPackTableAccessorBase 
{

    public  Dynamic_AccessoryTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // A tableName such as "Dynamic_Accessory" reaches reset as "Dynamic_Accessory.json" and as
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
    
    public string getPrefabName( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)1156851531u];
    }
    
    public string getAttachNodeName( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)2370976176u];
    }
    
    /// <summary>
    /// Each call builds a new MsgPackArray&lt;string&gt; around the stored array, so repeated calls
    /// return different wrapper objects.
    /// </summary>
    public ParameterTable.IArray<string> getAnimParamName( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)2051644484u]));
    }
    
    public ParameterTable.IArray<sbyte> getAnimParamType( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // Elements are exposed as sbyte, so the stored list is read as signed 8-bit values.
        return new ParameterTable.MsgPackArray<sbyte>( (ParameterTable.Array)(mapValue[(uint)2830415211u]));
    }
    
    public ParameterTable.IArray<float> getAnimParamValue( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // Looks the float list up by the literal field name "animParamValue".
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue["animParamValue"]));
    }
    
    /// <summary>
    /// The uint overloads look the row up by a precomputed hash and read the same fields, except
    /// that the float list is taken by a numeric field key.
    /// </summary>
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public string getPrefabName( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)1156851531u];
    }
    
    public string getAttachNodeName( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)2370976176u];
    }
    
    public ParameterTable.IArray<string> getAnimParamName( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)2051644484u]));
    }
    
    public ParameterTable.IArray<sbyte> getAnimParamType( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<sbyte>( (ParameterTable.Array)(mapValue[(uint)2830415211u]));
    }
    
    public ParameterTable.IArray<float> getAnimParamValue( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)2239828586u]));
    }
    
}

}
