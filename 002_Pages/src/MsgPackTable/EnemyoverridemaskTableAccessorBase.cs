/*
 * Reads rows holding a string id and a uint value. Each row is fetched by string key or uint hash
 * through the inherited get, and then one field is taken by a fixed numeric key.
 */
namespace MsgPackTable { 
public class EnemyoverridemaskTableAccessorBase : MsgPackTableAccessorBase 
{

    public  EnemyoverridemaskTableAccessorBase(string  tableName, bool  isResources = false)
    {
        // reset gets tableName with ".json" appended, plus the bare name.
        reset(tableName + ".json", tableName, isResources);
    }
    
    public string getId( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public uint getMaskValue( string key)
    {
        var mapValue = get(key);
        if ( mapValue == null )
            return 0;
        
        // The value is converted with NumericalConvert.ToUInt32, and an absent row yields 0.
        return PMath.NumericalConvert.ToUInt32((object)mapValue[(uint)4064503674u]);
    }
    
    public string getId( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return string.Empty;
        
        return (string)mapValue[(uint)3208210256u];
    }
    
    public uint getMaskValue( uint keyHash)
    {
        var mapValue = get(keyHash);
        if ( mapValue == null )
            return 0;
        
        return PMath.NumericalConvert.ToUInt32((object)mapValue[(uint)4064503674u]);
    }
    
}

}
