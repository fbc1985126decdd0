/*
 * Gives typed reads of one table's rows. Each getter fetches a row by string key or by uint hash
 * through the inherited get, then takes one field by a fixed numeric field key. Two string fields
 * are parsed into DateTimeOffset values with TableExType.stringToDateTime. A missing row gives an
 * empty string, null or a default date.
 */
using System;

namespace MsgPackTable { 
public class Date_TipsTableAccessorBase : MsgPackTableAccessorBase 
{

    public  Date_TipsTableAccessorBase( string  tableName, bool  isResources = false)
    {
        // Binds the accessor to its table before any getter runs: a tableName of "Tips" passes
        // "Tips.json" and "Tips" to reset.
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public ParameterTable.IArray<string> getTexName( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)3414495365u]));
    }
    
    public System.DateTimeOffset getFromDate( string key)
    {
        var mapValue = get(key);
        // A missing row yields default(DateTimeOffset), which equals DateTimeOffset.MinValue with
        // a zero offset.
        if ( mapValue == null )
            return new System.DateTimeOffset();
        
        return TableExType.stringToDateTime((string)mapValue[(uint)3149528700u]);
    }
    
    public System.DateTimeOffset getToDate( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return new System.DateTimeOffset();
        
        return TableExType.stringToDateTime((string)mapValue[(uint)301681072u]);
    }
    
    /// <summary>
    /// The uint overloads repeat the string-key reads but look the row up by an already computed
    /// key hash, using the same field keys.
    /// </summary>
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public ParameterTable.IArray<string> getTexName( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return null;
        
        return new ParameterTable.MsgPackArray<string>( (ParameterTable.Array)(mapValue[(uint)3414495365u]));
    }
    
    public System.DateTimeOffset getFromDate( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return new System.DateTimeOffset();
        
        return TableExType.stringToDateTime((string)mapValue[(uint)3149528700u]);
    }
    
    public System.DateTimeOffset getToDate( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return new System.DateTimeOffset();
        
        return TableExType.stringToDateTime((string)mapValue[(uint)301681072u]);
    }
    
}

}
