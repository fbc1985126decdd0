/*
 * Reads rows holding a string id, several byte values, two float values, a float list, a string
 * list and a final string field. Getters fetch a row by string key or uint hash through the
 * inherited get and take one field by a fixed numeric key. Byte and float fields go through
 * PMath.NumericalConvert.ToByte and ToSingle, lists are wrapped as typed MsgPackArray views, and
 * strings are cast. A missing row gives 0, 0.0f, null or string.Empty instead of failing. The
 * constructor's reset call must bind the table before any read.
 */
using System;

namespace MsgPackTable { 
public class EnemyattributesetTableAccessorBase : MsgPackTableAccessorBase 
{

    public  EnemyattributesetTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // A tableName of "Enemyattributeset" becomes "Enemyattributeset.json" plus the bare name
        // for reset.
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public byte getAttribute1st( string key)
    {
        var mapValue = get(key);
        // Byte fields default to 0 when the row is absent, the same value a stored zero gives, so
        // a missing row cannot be detected from the result.
        if ( mapValue == null )
            return 0;
        
        // The value is converted through NumericalConvert.ToByte rather than cast, so narrowing to
        // a byte is left to that helper.
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)1496654447u]);
    }
    
    public byte getAttribute2nd( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)3114852430u]);
    }
    
    public ParameterTable.IArray<float> getRegistAry( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // Each call wraps the stored float array in a new MsgPackArray<float>. An absent row
        // returns null, so callers must check before indexing.
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)3726304532u]));
    }
    
    public byte getWeakAttr( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)2994466103u]);
    }
    
    public ParameterTable.IArray<string> getRegistIcons( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // This is a string list from its own field key, wrapped the same way as the float list.
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)1293668113u]));
    }
    
    /// <summary>
    /// getLongWepResistType and getShortWepResistType return bytes, read from field keys separate
    /// from those of getLongWepResist and getShortWepResist, which return floats.
    /// </summary>
    public byte getLongWepResistType( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)4284888914u]);
    }
    
    public float getLongWepResist( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0.0f;
        
        // The float is read via NumericalConvert.ToSingle, and a missing row gives 0.0f.
        return PMath.NumericalConvert.ToSingle((object)mapValue[(uint)4015003438u]);
    }
    
    public byte getShortWepResistType( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)439371867u]);
    }
    
    public float getShortWepResist( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0.0f;
        
        return PMath.NumericalConvert.ToSingle((object)mapValue[(uint)257800324u]);
    }
    
    public string getBadStatusResist( string key)
    {
        var mapValue = get(key);
        // A missing row here yields string.Empty rather than null.
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)819272022u];
    }
    
    /// <summary>
    /// From here the getters repeat the string-key reads. They look the row up by a precomputed
    /// uint hash and read the same field keys with the same defaults.
    /// </summary>
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public byte getAttribute1st( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)1496654447u]);
    }
    
    public byte getAttribute2nd( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)3114852430u]);
    }
    
    public ParameterTable.IArray<float> getRegistAry( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)3726304532u]));
    }
    
    public byte getWeakAttr( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)2994466103u]);
    }
    
    public ParameterTable.IArray<string> getRegistIcons( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)1293668113u]));
    }
    
    public byte getLongWepResistType( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)4284888914u]);
    }
    
    public float getLongWepResist( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0.0f;
        
        return PMath.NumericalConvert.ToSingle((object)mapValue[(uint)4015003438u]);
    }
    
    public byte getShortWepResistType( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToByte((object)mapValue[(uint)439371867u]);
    }
    
    public float getShortWepResist( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0.0f;
        
        return PMath.NumericalConvert.ToSingle((object)mapValue[(uint)257800324u]);
    }
    
    public string getBadStatusResist( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)819272022u];
    }
    
}

}
