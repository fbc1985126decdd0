/*
 * Reads rows holding a string id, two string lists, two float lists and one single float. Each
 * getter fetches a row by string key or uint hash through the inherited get and takes one field by
 * a fixed numeric key. Lists come back as typed MsgPackArray wrappers, and the single float is
 * converted with PMath.NumericalConvert.ToSingle. An absent row yields string.Empty, null or 0.
 * The constructor's reset call must come before any lookup.
 */
using System;

namespace MsgPackTable { 
public class Enemy_Effect_ParameterTableAccessorBase : MsgPackTableAccessorBase 
{

    public  Enemy_Effect_ParameterTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // For a tableName of "Enemy_Effect_Parameter", reset receives
        // "Enemy_Effect_Parameter.json" and the bare name.
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public ParameterTable.IArray<string> getModels( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // getModels, getScales, getDelays and getSounds read four separate fields, and each wraps
        // its array anew on every call.
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)3839242249u]));
    }
    
    public ParameterTable.IArray<float> getScales( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        // The elements of this list are read as float.
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)4046966295u]));
    }
    
    public ParameterTable.IArray<float> getDelays( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)2086739783u]));
    }
    
    public ParameterTable.IArray<string> getSounds( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)4045604593u]));
    }
    
    public float getCache( string key)
    {
        var mapValue = get(key);
        // A missing row reads as 0.0f, which cannot be told apart from a stored zero.
        if ( mapValue == null )
            return 0.0f;
        
        // The value is converted through NumericalConvert.ToSingle, not cast directly.
        return PMath.NumericalConvert.ToSingle((object)mapValue[(uint)1095199719u]);
    }
    
    /// <summary>
    /// The uint overloads repeat each read by a precomputed key hash, with the same field keys and
    /// defaults.
    /// </summary>
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public ParameterTable.IArray<string> getModels( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)3839242249u]));
    }
    
    public ParameterTable.IArray<float> getScales( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)4046966295u]));
    }
    
    public ParameterTable.IArray<float> getDelays( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<float>( (ParameterTable.Array)(mapValue[(uint)2086739783u]));
    }
    
    public ParameterTable.IArray<string> getSounds( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)4045604593u]));
    }
    
    public float getCache( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0.0f;
        
        return PMath.NumericalConvert.ToSingle((object)mapValue[(uint)1095199719u]);
    }
    
}

}
