/*
 * Reads single fields from records of a table that the inherited base loads, which is set up
 * through reset in the constructor. Every getter follows the same path: it fetches one record as a
 * ParameterTable.Map by string key or by uint key hash through the inherited get, and returns the
 * defaults string.Empty, 0, 0f or null when get yields null. Otherwise it reads one value stored
 * under a fixed uint field key, casting strings, converting numbers through NumericalConvert and
 * wrapping arrays in a new MsgPackArray. The string-key and hash-key overloads come in matching
 * pairs that read the same field keys.
 */
using UnityEngine;
using PMath;

namespace MsgPackTable
{
    public class BadstatusTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Passes the table name twice to reset: once with ".json" appended as the file name, and
        /// once unchanged. For example, tableName "sample" gives the file name "sample.json" and
        /// the name "sample". The isResources flag is passed on as given and defaults to false, so
        /// callers that omit it get the non-resource path.
        /// </summary>
        public BadstatusTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + @".json", tableName, isResources);
        }

        /// <summary>
        /// When get returns null for the key, this returns string.Empty. A found record has its
        /// field cast to string with no fallback, so only a missing record is defaulted and a
        /// missing or mistyped field is not. The field key 3208210256u is also the one that getId
        /// reads in each of the other accessors here.
        /// </summary>
        public	string	getId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3208210256u];
        }
        public	string	getStatusId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[4044550264u];
        }
        /// <summary>
        /// Numeric fields go through NumericalConvert.ToInt32 rather than a direct cast. A missing
        /// record returns 0, so callers cannot tell a missing record from a stored zero by the
        /// value alone.
        /// </summary>
        public	int	getCategory(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	(int)0;
			}
			return	NumericalConvert.ToInt32(rec[105650625u]);
        }
        /// <summary>
        /// The field key here is the same one that BannerTableAccessorBase.getType reads, but this
        /// class converts the value to int and that one converts it to uint.
        /// </summary>
        public	int	getType(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	(int)0;
			}
			return	NumericalConvert.ToInt32(rec[2363381545u]);
        }
        public	int	getPriority(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	(int)0;
			}
			return	NumericalConvert.ToInt32(rec[1655102503u]);
        }
        /// <summary>
        /// Float fields use NumericalConvert.ToSingle and return 0f for a missing record. As with
        /// the int getters, a zero result may mean either a stored zero or no record.
        /// </summary>
        public	float	getTime(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1872009285u]);
        }
        public	float	getDecRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2649624568u]);
        }
        public	float	getAddThresholdRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1287995487u]);
        }
        public	float	getTapRecover(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1547263564u]);
        }
        public	float	getRecoverTime(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[743684780u]);
        }
        public	float	getBlowOut(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1830799169u]);
        }
        public	float	getDamage(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[298341484u]);
        }
        public	float	getDamageRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3916001578u]);
        }
        public	float	getDamageInterval(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[274061094u]);
        }
        public	string	getSkillId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3987002527u];
        }
        public	string	getEffectId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[2336216447u];
        }
        public	string	getMotionId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[499866774u];
        }
        public	string	getIconId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[180593374u];
        }
        /// <summary>
        /// Returns null rather than an empty array when the record is missing, so callers must
        /// check for null before they iterate. Each call builds a new MsgPackArray&lt;uint&gt; from
        /// the stored ParameterTable.Array, so two calls return distinct wrapper objects.
        /// </summary>
        public	ParameterTable.IArray<uint>	getIconIds(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)rec[2054157178u]);
        }
        /// <summary>
        /// This is the last string-key getter. Every field read above has a hash-key twin below
        /// that uses the identical field key.
        /// </summary>
        public	string	getSeId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[2109114536u];
        }
        /// <summary>
        /// The uint overloads take a key hash in place of the string key and call the hash-taking
        /// get. Each one uses the same field key and default as its string-key twin, so a change to
        /// a field key must be made in both overloads or the two lookups will disagree.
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
        public	string	getStatusId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[4044550264u];
        }
        /// <summary>
        /// These use the same field key as getCategory(string) and return the same default of 0 for
        /// a missing record.
        /// </summary>
        public	int	getCategory(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	(int)0;
			}
			return	NumericalConvert.ToInt32(rec[105650625u]);
        }
        public	int	getType(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	(int)0;
			}
			return	NumericalConvert.ToInt32(rec[2363381545u]);
        }
        public	int	getPriority(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	(int)0;
			}
			return	NumericalConvert.ToInt32(rec[1655102503u]);
        }
        public	float	getTime(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1872009285u]);
        }
        public	float	getDecRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2649624568u]);
        }
        public	float	getAddThresholdRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1287995487u]);
        }
        public	float	getTapRecover(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1547263564u]);
        }
        public	float	getRecoverTime(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[743684780u]);
        }
        public	float	getBlowOut(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1830799169u]);
        }
        public	float	getDamage(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[298341484u]);
        }
        public	float	getDamageRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3916001578u]);
        }
        public	float	getDamageInterval(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[274061094u]);
        }
        public	string	getSkillId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[3987002527u];
        }
        public	string	getEffectId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[2336216447u];
        }
        public	string	getMotionId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[499866774u];
        }
        public	string	getIconId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[180593374u];
        }
        /// <summary>
        /// As in the string-key version, this returns null on a missing record and a new wrapper on
        /// every call.
        /// </summary>
        public	ParameterTable.IArray<uint>	getIconIds(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<uint>((ParameterTable.Array)rec[2054157178u]);
        }
        /// <summary>
        /// This mirrors getSeId(string): string.Empty for a missing record, and otherwise a direct
        /// cast of the stored value.
        /// </summary>
        public	string	getSeId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[2109114536u];
        }
    }
}
