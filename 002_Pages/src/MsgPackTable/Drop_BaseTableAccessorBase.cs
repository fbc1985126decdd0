/*
 * Gives typed reads of a table whose rows carry a string field and a bool field. Each row is
 * fetched by string key or uint hash, then the field by a fixed numeric key.
 */
namespace MsgPackTable { 
public class Drop_BaseTableAccessorBase : MsgPackTableAccessorBase 
{

    public  Drop_BaseTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // reset receives tableName with ".json" appended plus the bare name, before any lookup.
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public bool getIsMask( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return false;
        
        // The bool is cast directly. A missing row reads as false.
        return (bool)mapValue[(uint)3729970748u];
    }
    
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public bool getIsMask( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return false;
        
        return (bool)mapValue[(uint)3729970748u];
    }
    
}

}
