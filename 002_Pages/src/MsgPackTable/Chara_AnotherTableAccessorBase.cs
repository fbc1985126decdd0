/*
 * Gives typed read access to the rows of the Chara_Another table. Each getter takes either a
 * string key or a uint keyHash and fetches a row with the inherited get. It returns string.Empty
 * or 0 when there is no row, and otherwise reads one column by numeric key.
 */
namespace MsgPackTable
{
    public class Chara_AnotherTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Same reset call as the other accessors: tableName "T" gives reset("T.json", "T",
        /// isResources).
        /// </summary>
        public Chara_AnotherTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        public string getImage(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3309110367u];
        }

        /// <summary>
        /// Width converted to short, which is signed, through NumericalConvert.ToInt16; 0 without a
        /// row.
        /// </summary>
        public short getImgWidth(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt16((object)row[3740265224u]);
        }

        /// <summary>
        /// The uint keyHash overloads read the same three columns with the same conversions and
        /// defaults.
        /// </summary>
        public string getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        public string getImage(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3309110367u];
        }

        public short getImgWidth(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt16((object)row[3740265224u]);
        }
    }
}
