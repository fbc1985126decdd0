/*
 * Reads single constants from a definitions table, where each row keeps its data in a field named
 * "value". Protected getters, meant for derived accessors, fetch a row by string key or uint hash
 * through the inherited get and then convert that field. Numbers go through
 * PMath.NumericalConvert, bools and strings are cast directly, and lists are wrapped as typed
 * MsgPackArray views over the stored ParameterTable.Array. A missing row gives 0, false or null
 * rather than an error. The constructor's call to reset must come before any read.
 */
using System;

namespace MsgPackTable { 
public class DefinesTableAccessorBase : MsgPackTableAccessorBase 
{

    public  DefinesTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // A tableName of "Defines" becomes the file name "Defines.json" plus the bare name, with
        // isResources passed through unchanged.
        reset(tableName + ".json", tableName, isResources);
    }
    protected double getDouble( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0.0;
        
        // Converts the stored value through NumericalConvert, not by the direct cast that getBool
        // and getString use.
        return PMath.NumericalConvert.ToDouble((object)mapValue["value"]);
    }
    protected long getLong( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToInt64((object)mapValue["value"]);
    }
    protected bool getBool( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return false;
        
        // This is a direct cast: the field is taken as a bool as stored, with no numeric
        // conversion.
        return (bool)mapValue["value"];
    }
    protected string getString( string key)
    {
        var mapValue = get(key);
        // Unlike the row accessors of the other tables here, a missing string constant comes back
        // as null, not string.Empty, so callers must check for null.
        if ( mapValue == null )
            return null;
        
        return (string)mapValue["value"];
    }
    protected ParameterTable.IArray<double> getDoubleArray( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        // Each call wraps the stored array in a new MsgPackArray<double>. A missing row returns
        // null, not an empty array.
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<double>( v);
    }
    protected ParameterTable.IArray<long> getLongArray( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<long>( v);
    }
    protected ParameterTable.IArray<bool> getBoolArray( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<bool>( v);
    }
    protected ParameterTable.IArray<string> getStringArray( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<string>( v);
    }
    /// <summary>
    /// The uint overloads do the same reads by a precomputed key hash instead of the string key,
    /// with the same defaults.
    /// </summary>
    protected double getDouble( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0.0;
        
        return PMath.NumericalConvert.ToDouble((object)mapValue["value"]);
    }
    protected long getLong( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToInt64((object)mapValue["value"]);
    }
    protected bool getBool( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return false;
        
        return (bool)mapValue["value"];
    }
    protected string getString( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return (string)mapValue["value"];
    }
    protected ParameterTable.IArray<double> getDoubleArray( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<double>( v);
    }
    protected ParameterTable.IArray<long> getLongArray( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<long>( v);
    }
    protected ParameterTable.IArray<bool> getBoolArray( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<bool>( v);
    }
    protected ParameterTable.IArray<string> getStringArray( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        var v = (ParameterTable.Array)(mapValue["value"]);
        return new ParameterTable.MsgPackArray<string>( v);
    }
    
}

}
