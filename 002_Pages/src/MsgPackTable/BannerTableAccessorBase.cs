/*
 * Reads banner records from a table that the constructor sets up through the inherited reset,
 * finding each record by string key or by uint key hash through the inherited get. Text fields are
 * cast to string and fall back to string.Empty for a missing record. The type, webview id, day of
 * week and priority are converted with NumericalConvert.ToUInt32 and fall back to 0U. The
 * string-key and hash-key halves list the same fields in the same order with the same field keys.
 */
using UnityEngine;
using PMath;

namespace MsgPackTable
{
    public class BannerTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Appends ".json" to the table name to form the file name, so "sample" becomes
        /// "sample.json". The bare name and the isResources flag go to reset unchanged.
        /// </summary>
        public BannerTableAccessorBase(string tableName, bool isResources = false)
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
        public	string	getName(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[1579384326u];
        }
        /// <summary>
        /// This uses the same field key as BadstatusTableAccessorBase.getType but converts the
        /// value to uint, so a missing record reads as 0U.
        /// </summary>
        public	uint	getType(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[2363381545u]);
        }
        public	uint	getWebviewId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[2308086440u]);
        }
        public	string	getValue(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[494360628u];
        }
        public	string	getUrl(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[4101391790u];
        }
        public	string	getResource(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3163681814u];
        }
        public	string	getImage(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3309110367u];
        }
        /// <summary>
        /// The start and end values, including the time-of-day variants below, are returned as raw
        /// strings. Nothing here parses or compares them, and a missing record gives string.Empty.
        /// </summary>
        public	string	getStartAt(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[1489594136u];
        }
        public	string	getEndAt(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3185387405u];
        }
        public	string	getTimeStartAt(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[934409969u];
        }
        public	string	getTimeEndAt(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[2357490111u];
        }
        /// <summary>
        /// Converted with ToUInt32. A missing record returns 0U, which cannot be told apart from a
        /// stored zero.
        /// </summary>
        public	uint	getDayOfWeek(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[2959594093u]);
        }
        /// <summary>
        /// This shares its field key with BadstatusTableAccessorBase.getPriority, which returns int
        /// where this returns uint.
        /// </summary>
        public	uint	getPriority(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[1655102503u]);
        }
        /// <summary>
        /// The hash-key overloads start here. Each reads the same field key and uses the same
        /// default as the string-key method of the same name, so edits to a field key must cover
        /// both.
        /// </summary>
        public	string	getId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3208210256u];
        }
        public	string	getName(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[1579384326u];
        }
        public	uint	getType(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[2363381545u]);
        }
        public	uint	getWebviewId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[2308086440u]);
        }
        public	string	getValue(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[494360628u];
        }
        public	string	getUrl(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[4101391790u];
        }
        public	string	getResource(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3163681814u];
        }
        public	string	getImage(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3309110367u];
        }
        /// <summary>
        /// As with the string-key versions, the time strings are returned unparsed, with
        /// string.Empty for a missing record.
        /// </summary>
        public	string	getStartAt(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[1489594136u];
        }
        public	string	getEndAt(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3185387405u];
        }
        public	string	getTimeStartAt(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[934409969u];
        }
        public	string	getTimeEndAt(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[2357490111u];
        }
        public	uint	getDayOfWeek(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[2959594093u]);
        }
        /// <summary>
        /// This mirrors getPriority(string), converting with ToUInt32 and returning 0U when no
        /// record is found.
        /// </summary>
        public	uint	getPriority(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0U;
			}
			return	NumericalConvert.ToUInt32(rec[1655102503u]);
        }
    }
}
