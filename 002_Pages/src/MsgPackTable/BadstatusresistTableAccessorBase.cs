/*
 * Reads fields of records from a table loaded through the inherited reset, looking up a record by
 * string key or by uint key hash through the inherited get. Records hold an id string and two
 * arrays: an int array and a float array. A missing record yields string.Empty for the id and null
 * for either array. Each array getter wraps the stored ParameterTable.Array in a new MsgPackArray.
 */
using UnityEngine;
using PMath;

namespace MsgPackTable
{
    public class BadstatusresistTableAccessorBase : MsgPackTableAccessorBase
    {
        public BadstatusresistTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + @".json", tableName, isResources);
        }

        public	string	getId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3208210256u];
        }
        /// <summary>
        /// Returns null when there is no record. Callers that pair this array with getValues should
        /// check both results for null before indexing.
        /// </summary>
        public	ParameterTable.IArray<int>	getTargetTypes(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)rec[147636382u]);
        }
        public	ParameterTable.IArray<float>	getValues(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)rec[984042726u]);
        }
        public	string	getId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3208210256u];
        }
        /// <summary>
        /// This uses the same field key as the string-key overload, and callers must keep the two
        /// in step.
        /// </summary>
        public	ParameterTable.IArray<int>	getTargetTypes(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<int>((ParameterTable.Array)rec[147636382u]);
        }
        public	ParameterTable.IArray<float>	getValues(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)rec[984042726u]);
        }
    }
}
