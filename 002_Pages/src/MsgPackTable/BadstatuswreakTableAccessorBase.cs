/*
 * Reads fields of records from a table loaded through the inherited reset, looking up a record by
 * string key or by uint key hash. Each record holds an id, an array of strings and an array of
 * floats. A missing record yields string.Empty or null. Array getters build a new MsgPackArray
 * around the stored array on each call.
 */
using UnityEngine;
using PMath;

namespace MsgPackTable
{
    public class BadstatuswreakTableAccessorBase : MsgPackTableAccessorBase
    {
        public BadstatuswreakTableAccessorBase(string tableName, bool isResources = false)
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
        /// Returns null for a missing record rather than an empty array, and otherwise a freshly
        /// built MsgPackArray&lt;string&gt;.
        /// </summary>
        public	ParameterTable.IArray<string>	getStatusIds(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)rec[1159800053u]);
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
        public	ParameterTable.IArray<string>	getStatusIds(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<string>((ParameterTable.Array)rec[1159800053u]);
        }
        /// <summary>
        /// The field key 984042726u is the same one that BadstatusresistTableAccessorBase.getValues
        /// reads, and both classes expose the value as a float array.
        /// </summary>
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
