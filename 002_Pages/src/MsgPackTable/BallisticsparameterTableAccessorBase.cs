/*
 * Reads one record of a parameter table at a time, looking it up by string key or by uint key hash
 * through the inherited get, after the constructor has set up the table through reset. Almost
 * every getter returns a float converted through NumericalConvert.ToSingle and falls back to 0f
 * when the record is missing. The exceptions are a bool cast that falls back to false, two strings
 * that fall back to string.Empty, and two float arrays that fall back to null. Each string-key
 * getter has a hash-key twin further down that reads the same field key, and the two halves list
 * the fields in the same order.
 */
using UnityEngine;
using PMath;

namespace MsgPackTable
{
    public class BallisticsparameterTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// As in the other accessors, the table name with ".json" appended becomes the file name.
        /// For example, "sample" becomes "sample.json". The name itself and the isResources flag
        /// are passed on to reset unchanged.
        /// </summary>
        public BallisticsparameterTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + @".json", tableName, isResources);
        }

        /// <summary>
        /// The id is cast directly to string. Only a record that is missing altogether produces
        /// string.Empty.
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
        /// <summary>
        /// Although the name suggests an identifier, the stored value is converted with ToSingle
        /// and returned as a float. Callers comparing it should expect a float.
        /// </summary>
        public	float	getTypeId(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2616497296u]);
        }
        /// <summary>
        /// This and the following numeric getters return 0f when the record is missing. A caller
        /// therefore sees speed, acceleration and limits of zero rather than an error, and a stored
        /// zero looks the same.
        /// </summary>
        public	float	getSpeed(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[254213878u]);
        }
        public	float	getAccel(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1576810213u]);
        }
        public	float	getAccelStart(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3624353012u]);
        }
        public	float	getSpeedMax(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1279271626u]);
        }
        public	float	getLifeTime(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2648022966u]);
        }
        /// <summary>
        /// For a missing record, getRangeMax and getRangeMin both return 0f, so a caller comparing
        /// the pair sees equal bounds.
        /// </summary>
        public	float	getRangeMax(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3925373416u]);
        }
        public	float	getRangeMin(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3589623473u]);
        }
        /// <summary>
        /// The decay getters each read a separate field key and are converted independently.
        /// Nothing here checks how the start, end and max ratios relate to one another.
        /// </summary>
        public	float	getDecayStartRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1638193574u]);
        }
        public	float	getDecayMaxRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1501001740u]);
        }
        public	float	getDecayBSTStartRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[251618140u]);
        }
        public	float	getDecayBSTEndRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3420665973u]);
        }
        public	float	getDecayBSTMaxRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2589626825u]);
        }
        /// <summary>
        /// The correction group from here through getCorrectDistDecay reads eleven separate fields.
        /// Each is converted with ToSingle, with 0f for a missing record.
        /// </summary>
        public	float	getCorrectRatio(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2193191817u]);
        }
        public	float	getCorrectAdd(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2548205109u]);
        }
        public	float	getCorrectMax(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[4153333595u]);
        }
        public	float	getCorrectStart(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3785399929u]);
        }
        public	float	getCorrectTime(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[119788360u]);
        }
        public	float	getCorrectEndRangeStartDist(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3012320637u]);
        }
        public	float	getCorrectEndRange(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1206510331u]);
        }
        public	float	getCorrectAngleMax(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3675471097u]);
        }
        public	float	getCorrectDistMax(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2204883567u]);
        }
        public	float	getCorrectDistDecay(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[42268671u]);
        }
        /// <summary>
        /// The bool is cast directly rather than converted through NumericalConvert. A missing
        /// record returns false, which is the same as a stored false.
        /// </summary>
        public	bool	getSatelliteAttach(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	false;
			}
			return	(bool)rec[3816432549u];
        }
        /// <summary>
        /// Returns string.Empty for a missing record. Otherwise the stored value is cast to string.
        /// </summary>
        public	string	getSatelliteNode(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[618494229u];
        }
        /// <summary>
        /// Returns null for a missing record. Otherwise it builds a new MsgPackArray&lt;float&gt;
        /// from the stored array, so callers reading the components must check for null first.
        /// </summary>
        public	ParameterTable.IArray<float>	getSatelliteOffset(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)rec[1689884148u]);
        }
        /// <summary>
        /// This reads a separate field from getSatelliteOffset but follows the same rules: null for
        /// a missing record, and a new wrapper on each call.
        /// </summary>
        public	ParameterTable.IArray<float>	getSatelliteAxis(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)rec[615323562u]);
        }
        /// <summary>
        /// The last two satellite values are plain floats read with ToSingle, and each returns 0f
        /// for a missing record.
        /// </summary>
        public	float	getSatelliteRadius(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[114241918u]);
        }
        public	float	getSatelliteAngleStart(string key)
        {
			ParameterTable.Map	rec = get(key);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3232047564u]);
        }
        /// <summary>
        /// The hash-key overloads begin here. Each reads the same field key as the string-key
        /// method of the same name, so a field key changed on one side must be changed on the
        /// other.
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
        /// <summary>
        /// As in the string-key version, the value is converted with ToSingle and returned as a
        /// float.
        /// </summary>
        public	float	getTypeId(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2616497296u]);
        }
        public	float	getSpeed(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[254213878u]);
        }
        public	float	getAccel(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1576810213u]);
        }
        public	float	getAccelStart(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3624353012u]);
        }
        public	float	getSpeedMax(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1279271626u]);
        }
        public	float	getLifeTime(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2648022966u]);
        }
        public	float	getRangeMax(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3925373416u]);
        }
        public	float	getRangeMin(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3589623473u]);
        }
        /// <summary>
        /// The decay ratios here use the same four field keys as the string-key decay getters
        /// above.
        /// </summary>
        public	float	getDecayStartRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1638193574u]);
        }
        public	float	getDecayMaxRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1501001740u]);
        }
        public	float	getDecayBSTStartRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[251618140u]);
        }
        public	float	getDecayBSTEndRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3420665973u]);
        }
        public	float	getDecayBSTMaxRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2589626825u]);
        }
        /// <summary>
        /// The correction getters mirror the string-key group field for field, with 0f for a
        /// missing record.
        /// </summary>
        public	float	getCorrectRatio(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2193191817u]);
        }
        public	float	getCorrectAdd(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2548205109u]);
        }
        public	float	getCorrectMax(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[4153333595u]);
        }
        public	float	getCorrectStart(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3785399929u]);
        }
        public	float	getCorrectTime(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[119788360u]);
        }
        public	float	getCorrectEndRangeStartDist(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3012320637u]);
        }
        public	float	getCorrectEndRange(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[1206510331u]);
        }
        public	float	getCorrectAngleMax(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3675471097u]);
        }
        public	float	getCorrectDistMax(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[2204883567u]);
        }
        public	float	getCorrectDistDecay(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[42268671u]);
        }
        /// <summary>
        /// This is a direct bool cast with false for a missing record, as in the string-key
        /// version.
        /// </summary>
        public	bool	getSatelliteAttach(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	false;
			}
			return	(bool)rec[3816432549u];
        }
        public	string	getSatelliteNode(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	string.Empty;
			}
			return	(string)rec[618494229u];
        }
        /// <summary>
        /// The two satellite array getters return null for a missing record and a new
        /// MsgPackArray&lt;float&gt; on each call.
        /// </summary>
        public	ParameterTable.IArray<float>	getSatelliteOffset(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)rec[1689884148u]);
        }
        public	ParameterTable.IArray<float>	getSatelliteAxis(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	null;
			}
			return new ParameterTable.MsgPackArray<float>((ParameterTable.Array)rec[615323562u]);
        }
        public	float	getSatelliteRadius(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[114241918u]);
        }
        /// <summary>
        /// This is the final hash-key getter, paired with getSatelliteAngleStart(string) through
        /// the same field key.
        /// </summary>
        public	float	getSatelliteAngleStart(uint keyHash)
        {
			ParameterTable.Map	rec = get(keyHash);
			if ( rec == null )
			{
				return	0f;
			}
			return	NumericalConvert.ToSingle(rec[3232047564u]);
        }
    }
}
