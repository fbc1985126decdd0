/*
 * Gives typed reads of rows from one table loaded by the base accessor. Each row is a
 * ParameterTable.Map whose fields are addressed by fixed uint keys. The constructor passes reset a
 * file name built from the table name. Every getter first fetches the row through the base get, by
 * string key or by uint keyHash, and stops early when no row comes back: getId then returns
 * string.Empty and the array getters return null. On a hit, getId casts its field to string, and
 * every other getter wraps the Array under its own field key in a MsgPackArray<string>. Each
 * string-key getter has a uint keyHash overload of the same name.
 */
using ParameterTable;

namespace MsgPackTable
{
    /// <summary>
    /// Declares no fields of its own; all row data reaches it through the base get after reset has
    /// run.
    /// </summary>
    public class Chara_State_SettingTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Passes the file name and the table name to reset separately; for tableName "Skill" the
        /// base receives "Skill.json" and "Skill". isResources defaults to false and is passed to
        /// reset unchanged.
        /// </summary>
        public Chara_State_SettingTableAccessorBase(string tableName, bool isResources = false)
        {
            // tableName is not checked; by C# string concatenation a null tableName yields just
            // ".json" as the file name and null as the table name.
            reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Returns the string field at key 3208210256u of the row for key. A missing row gives
        /// string.Empty, not null, so callers cannot tell a missing row from a stored empty string
        /// by the result alone.
        /// </summary>
        public string getId(string key)
        {
            // Typed as Map explicitly; the array getters hold the same kind of result as var.
            ParameterTable.Map currentData = get(key);
            if(currentData == null)
                return string.Empty;

            // Only the row lookup is null-checked; the cast assumes the field holds a string.
            return (string)currentData[3208210256u];
        }
        
        /// <summary>
        /// Wraps the Array at field key 865077745u in a new MsgPackArray&lt;string&gt; on every
        /// call; returns null when get finds no row for key, so callers must test the result.
        /// </summary>
        public IArray<string> getN01(string key)
        {
            var currentData = get(key);
            // This check guards only a missing row; the field itself is read with no presence
            // test, here and in every getter below.
            if(currentData == null)
                return null;

            // The cast assumes the field holds an Array; the wrapper exposes it through
            // IArray<string>.
            return new MsgPackArray<string>((Array)currentData[865077745u]);
        }
        
        /// <summary>
        /// String array under field key 2862176331u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN02(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2862176331u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3718146269u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN03(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3718146269u]);
        }
        
        /// <summary>
        /// Reads field key 1140522366u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN04(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1140522366u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 889048552u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN05(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[889048552u]);
        }
        
        /// <summary>
        /// String array stored under field key 2918489170u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN06(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2918489170u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3673402564u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN07(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3673402564u]);
        }
        
        /// <summary>
        /// Wraps field key 1246540117u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN08(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1246540117u]);
        }
        
        /// <summary>
        /// String array under field key 1028358595u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN09(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1028358595u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1569458214u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN10(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1569458214u]);
        }
        
        /// <summary>
        /// Reads field key 713767088u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN11(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[713767088u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3011668234u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN12(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3011668234u]);
        }
        
        /// <summary>
        /// String array stored under field key 3297073564u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN13(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3297073564u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 1524747327u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN14(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1524747327u]);
        }
        
        /// <summary>
        /// Wraps field key 770112681u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN15(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[770112681u]);
        }
        
        /// <summary>
        /// String array under field key 3035606291u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN16(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3035606291u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3286801797u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN17(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3286801797u]);
        }
        
        /// <summary>
        /// Reads field key 1398243348u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN18(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1398243348u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 609267842u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN19(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[609267842u]);
        }
        
        /// <summary>
        /// String array stored under field key 1990286309u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN20(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1990286309u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 27683699u wrapped as
        /// strings.
        /// </summary>
        public IArray<string> getN21(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[27683699u]);
        }
        
        /// <summary>
        /// Wraps field key 2561620681u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN22(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2561620681u]);
        }
        
        /// <summary>
        /// String array under field key 4020767327u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN23(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4020767327u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1909235708u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN24(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1909235708u]);
        }
        
        /// <summary>
        /// Reads field key 114012010u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN25(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[114012010u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2680356560u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN26(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2680356560u]);
        }
        
        /// <summary>
        /// String array stored under field key 3905277510u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN27(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3905277510u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2021315543u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN28(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2021315543u]);
        }
        
        /// <summary>
        /// Wraps field key 259908417u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN29(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[259908417u]);
        }
        
        /// <summary>
        /// String array under field key 1874487972u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN30(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1874487972u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 415062578u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN31(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[415062578u]);
        }
        
        /// <summary>
        /// Reads field key 2176060296u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN32(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2176060296u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 4138941214u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN33(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4138941214u]);
        }
        
        /// <summary>
        /// String array stored under field key 1758965437u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN34(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1758965437u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 533765675u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN35(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[533765675u]);
        }
        
        /// <summary>
        /// Wraps field key 2262421393u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN36(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2262421393u]);
        }
        
        /// <summary>
        /// String array under field key 4057923335u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN37(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4057923335u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1633804950u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN38(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1633804950u]);
        }
        
        /// <summary>
        /// Reads field key 375837184u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN39(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[375837184u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 553385059u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN40(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[553385059u]);
        }
        
        /// <summary>
        /// String array stored under field key 1476185333u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN41(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1476185333u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3472203087u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN42(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3472203087u]);
        }
        
        /// <summary>
        /// Wraps field key 3119689177u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN43(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3119689177u]);
        }
        
        /// <summary>
        /// String array under field key 664156282u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN44(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[664156282u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1351682284u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN45(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1351682284u]);
        }
        
        /// <summary>
        /// Reads field key 3382204758u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN46(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3382204758u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3198118336u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN47(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3198118336u]);
        }
        
        /// <summary>
        /// String array stored under field key 773878865u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN48(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[773878865u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 1495745735u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN49(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1495745735u]);
        }
        
        /// <summary>
        /// Wraps field key 971033890u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN50(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[971033890u]);
        }
        
        /// <summary>
        /// String array under field key 1323826612u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN51(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1323826612u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3622743054u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN52(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3622743054u]);
        }
        
        /// <summary>
        /// Reads field key 2699664536u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN53(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2699664536u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1049430331u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN54(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1049430331u]);
        }
        
        /// <summary>
        /// String array stored under field key 1233795501u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN55(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1233795501u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3498272791u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN56(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3498272791u]);
        }
        
        /// <summary>
        /// Wraps field key 2810468481u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN57(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2810468481u]);
        }
        
        /// <summary>
        /// String array under field key 926631184u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN58(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[926631184u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1077704070u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN59(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1077704070u]);
        }
        
        /// <summary>
        /// Reads field key 315465441u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN60(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[315465441u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1707781751u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN61(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1707781751u]);
        }
        
        /// <summary>
        /// String array stored under field key 4240703437u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN62(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4240703437u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2344931163u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN63(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2344931163u]);
        }
        
        /// <summary>
        /// Wraps field key 362830584u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN64(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[362830584u]);
        }
        
        /// <summary>
        /// String array under field key 1655138926u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN65(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1655138926u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 4222499796u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN66(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4222499796u]);
        }
        
        /// <summary>
        /// Reads field key 2359888706u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN67(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2359888706u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 471209683u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN68(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[471209683u]);
        }
        
        /// <summary>
        /// String array stored under field key 1402712316u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0007(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1402712316u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3273960813u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0008(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3273960813u]);
        }
        
        /// <summary>
        /// Wraps field key 3022233083u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0009(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3022233083u]);
        }
        
        /// <summary>
        /// String array under field key 3571717150u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0010(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3571717150u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2749572232u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0011(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2749572232u]);
        }
        
        /// <summary>
        /// Reads field key 988443954u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0012(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[988443954u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1307395492u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0013(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1307395492u]);
        }
        
        /// <summary>
        /// String array stored under field key 3549024263u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0014(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3549024263u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2760827025u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0015(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2760827025u]);
        }
        
        /// <summary>
        /// Wraps field key 1032302891u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0016(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1032302891u]);
        }
        
        /// <summary>
        /// String array under field key 1249935805u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0017(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1249935805u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3661601836u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0018(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3661601836u]);
        }
        
        /// <summary>
        /// Reads field key 2906172602u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0019(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2906172602u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 4291381213u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0020(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4291381213u]);
        }
        
        /// <summary>
        /// String array stored under field key 2295232331u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0021(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2295232331u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 298264305u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0022(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[298264305u]);
        }
        
        /// <summary>
        /// Wraps field key 1723864679u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0023(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1723864679u]);
        }
        
        /// <summary>
        /// String array under field key 4171531204u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0024(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4171531204u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2409870162u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0025(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2409870162u]);
        }
        
        /// <summary>
        /// Reads field key 380297960u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0026(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[380297960u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1638781566u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0027(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1638781566u]);
        }
        
        /// <summary>
        /// String array stored under field key 4044541935u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0028(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4044541935u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2249588601u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0029(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2249588601u]);
        }
        
        /// <summary>
        /// Wraps field key 3872552604u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0030(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3872552604u]);
        }
        
        /// <summary>
        /// String array under field key 2446673418u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0031(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2446673418u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 148641712u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0032(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[148641712u]);
        }
        
        /// <summary>
        /// Reads field key 2145068838u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0033(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2145068838u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3787436677u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0034(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3787436677u]);
        }
        
        /// <summary>
        /// String array stored under field key 2528674323u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0035(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2528674323u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 263312297u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0036(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[263312297u]);
        }
        
        /// <summary>
        /// Wraps field key 2025251647u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0037(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2025251647u]);
        }
        
        /// <summary>
        /// String array under field key 3892969134u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0038(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3892969134u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2668547640u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0039(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2668547640u]);
        }
        
        /// <summary>
        /// Reads field key 2845040731u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0040(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2845040731u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3734294733u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0041(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3734294733u]);
        }
        
        /// <summary>
        /// String array stored under field key 1201504631u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0042(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1201504631u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 815444449u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0043(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[815444449u]);
        }
        
        /// <summary>
        /// Wraps field key 2935891010u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0044(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2935891010u]);
        }
        
        /// <summary>
        /// String array under field key 3656979668u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0045(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3656979668u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1089488238u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0046(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1089488238u]);
        }
        
        /// <summary>
        /// Reads field key 938964472u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0047(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[938964472u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2806540393u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0048(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2806540393u]);
        }
        
        /// <summary>
        /// String array stored under field key 3494861055u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0049(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3494861055u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2961756442u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0050(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2961756442u]);
        }
        
        /// <summary>
        /// Wraps field key 3348095372u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0051(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3348095372u]);
        }
        
        /// <summary>
        /// String array under field key 1585885238u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0052(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1585885238u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 696352928u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0053(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[696352928u]);
        }
        
        /// <summary>
        /// Reads field key 3085243651u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0054(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3085243651u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3236046229u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0055(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3236046229u]);
        }
        
        /// <summary>
        /// String array stored under field key 1508602927u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0056(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1508602927u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 787236025u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0057(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[787236025u]);
        }
        
        /// <summary>
        /// Wraps field key 3193133352u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0058(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3193133352u]);
        }
        
        /// <summary>
        /// String array under field key 3377752510u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0059(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3377752510u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2611315417u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0060(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2611315417u]);
        }
        
        /// <summary>
        /// Reads field key 3970085455u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0061(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3970085455u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1974199285u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0062(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1974199285u]);
        }
        
        /// <summary>
        /// String array stored under field key 44880739u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0063(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[44880739u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2630371008u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0064(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2630371008u]);
        }
        
        /// <summary>
        /// Wraps field key 3956242006u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0065(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3956242006u]);
        }
        
        /// <summary>
        /// String array under field key 1925588972u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0066(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1925588972u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 96540538u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0067(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[96540538u]);
        }
        
        /// <summary>
        /// Reads field key 2508065515u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0068(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2508065515u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3799595645u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0069(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3799595645u]);
        }
        
        /// <summary>
        /// String array stored under field key 2193535896u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0070(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2193535896u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 4122575630u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0071(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4122575630u]);
        }
        
        /// <summary>
        /// Wraps field key 1823527604u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0072(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1823527604u]);
        }
        
        /// <summary>
        /// String array under field key 465035810u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0073(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[465035810u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2245228417u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0074(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2245228417u]);
        }
        
        /// <summary>
        /// Reads field key 1809651373u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0076(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1809651373u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 484058683u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN0077(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[484058683u]);
        }
        
        /// <summary>
        /// String array stored under field key 2355444650u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0078(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2355444650u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 4217506620u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0079(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4217506620u]);
        }
        
        /// <summary>
        /// Wraps field key 86421335u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0080(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[86421335u]);
        }
        
        /// <summary>
        /// String array under field key 1914806209u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0081(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1914806209u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3945320059u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0082(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3945320059u]);
        }
        
        /// <summary>
        /// Reads field key 2620391149u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0083(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2620391149u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 38497102u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN0084(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[38497102u]);
        }
        
        /// <summary>
        /// String array stored under field key 1967938520u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0085(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1967938520u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3963947618u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0086(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3963947618u]);
        }
        
        /// <summary>
        /// Wraps field key 2604808948u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0087(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2604808948u]);
        }
        
        /// <summary>
        /// String array under field key 201140069u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0088(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[201140069u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2096764915u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0089(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2096764915u]);
        }
        
        /// <summary>
        /// Reads field key 473800214u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0090(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[473800214u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1799007872u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0091(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1799007872u]);
        }
        
        /// <summary>
        /// String array stored under field key 4063493946u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0092(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4063493946u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 458250767u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0094(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[458250767u]);
        }
        
        /// <summary>
        /// Wraps field key 1817668249u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0095(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1817668249u]);
        }
        
        /// <summary>
        /// String array under field key 4116593443u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0096(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4116593443u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2186873781u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0097(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2186873781u]);
        }
        
        /// <summary>
        /// Reads field key 317068836u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0098(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[317068836u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1709254322u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0099(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1709254322u]);
        }
        
        /// <summary>
        /// String array stored under field key 3426570088u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0100(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3426570088u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3141173246u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0101(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3141173246u]);
        }
        
        /// <summary>
        /// Wraps field key 573779524u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0102(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[573779524u]);
        }
        
        /// <summary>
        /// String array under field key 1429479122u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0103(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1429479122u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3411053425u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0104(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3411053425u]);
        }
        
        /// <summary>
        /// Reads field key 3159866343u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0105(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3159866343u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 626977373u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN0106(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[626977373u]);
        }
        
        /// <summary>
        /// String array stored under field key 1381620427u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0107(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1381620427u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3269904218u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0108(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3269904218u]);
        }
        
        /// <summary>
        /// Wraps field key 3051485132u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0109(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3051485132u]);
        }
        
        /// <summary>
        /// String array under field key 2773256870u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0115(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2773256870u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 4262145514u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0120(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4262145514u]);
        }
        
        /// <summary>
        /// Reads field key 392726751u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0126(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[392726751u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 3922433177u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0138(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3922433177u]);
        }
        
        /// <summary>
        /// String array stored under field key 2664211471u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0139(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2664211471u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3747003130u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0141(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3747003130u]);
        }
        
        /// <summary>
        /// Wraps field key 1180691264u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0142(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1180691264u]);
        }
        
        /// <summary>
        /// String array under field key 827907030u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0143(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[827907030u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2939965045u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0144(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2939965045u]);
        }
        
        /// <summary>
        /// Reads field key 3627777763u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0145(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3627777763u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2794062430u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0148(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2794062430u]);
        }
        
        /// <summary>
        /// String array stored under field key 3515691720u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0149(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3515691720u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 1598347777u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0152(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1598347777u]);
        }
        
        /// <summary>
        /// Wraps field key 3056041780u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0154(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3056041780u]);
        }
        
        /// <summary>
        /// String array under field key 3240120226u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0155(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3240120226u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2590501102u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0160(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2590501102u]);
        }
        
        /// <summary>
        /// Reads field key 57588052u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0163(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[57588052u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2634689783u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0164(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2634689783u]);
        }
        
        /// <summary>
        /// String array stored under field key 3926727777u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0165(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3926727777u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 1929661915u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0166(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1929661915u]);
        }
        
        /// <summary>
        /// Wraps field key 67337549u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0167(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[67337549u]);
        }
        
        /// <summary>
        /// String array under field key 2495373532u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0168(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2495373532u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3820703818u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0169(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3820703818u]);
        }
        
        /// <summary>
        /// Reads field key 2205997487u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0170(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2205997487u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 4101761337u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0171(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4101761337u]);
        }
        
        /// <summary>
        /// String array stored under field key 1836234883u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0172(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1836234883u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 443910165u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0173(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[443910165u]);
        }
        
        /// <summary>
        /// Wraps field key 2215714230u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0174(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2215714230u]);
        }
        
        /// <summary>
        /// String array under field key 4078316832u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0175(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4078316832u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1780448410u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0176(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1780448410u]);
        }
        
        /// <summary>
        /// Reads field key 488131596u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0177(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[488131596u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2376552861u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0178(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2376552861u]);
        }
        
        /// <summary>
        /// String array stored under field key 4204814603u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0179(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4204814603u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 82101600u wrapped as
        /// strings.
        /// </summary>
        public IArray<string> getN0180(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[82101600u]);
        }
        
        /// <summary>
        /// Wraps field key 1944319478u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0181(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1944319478u]);
        }
        
        /// <summary>
        /// String array under field key 3941246028u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0182(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3941246028u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2649593050u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0183(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2649593050u]);
        }
        
        /// <summary>
        /// Reads field key 59310457u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0184(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[59310457u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1955475951u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0185(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1955475951u]);
        }
        
        /// <summary>
        /// String array stored under field key 3985072213u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0186(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3985072213u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2592100547u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0187(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2592100547u]);
        }
        
        /// <summary>
        /// Wraps field key 171920722u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0188(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[171920722u]);
        }
        
        /// <summary>
        /// String array under field key 2100854212u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0189(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2100854212u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 503313441u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0190(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[503313441u]);
        }
        
        /// <summary>
        /// Reads field key 1794688183u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0191(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1794688183u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 4092695821u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0192(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4092695821u]);
        }
        
        /// <summary>
        /// String array stored under field key 2230756763u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0193(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2230756763u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 445788216u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0194(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[445788216u]);
        }
        
        /// <summary>
        /// Wraps field key 1838481582u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0195(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1838481582u]);
        }
        
        /// <summary>
        /// String array under field key 4103885076u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0196(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4103885076u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2207998338u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0197(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2207998338u]);
        }
        
        /// <summary>
        /// Reads field key 321158163u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0198(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[321158163u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1680034949u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0199(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1680034949u]);
        }
        
        /// <summary>
        /// String array stored under field key 3464229169u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0200(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3464229169u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3111960999u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0201(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3111960999u]);
        }
        
        /// <summary>
        /// Wraps field key 544575517u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0202(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[544575517u]);
        }
        
        /// <summary>
        /// String array under field key 1467129995u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0203(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1467129995u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3373675816u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0204(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3373675816u]);
        }
        
        /// <summary>
        /// Reads field key 3188786622u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0205(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3188786622u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 655905796u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN0206(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[655905796u]);
        }
        
        /// <summary>
        /// String array stored under field key 1344234642u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0207(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1344234642u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3231742211u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0208(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3231742211u]);
        }
        
        /// <summary>
        /// Wraps field key 3081193877u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0209(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3081193877u]);
        }
        
        /// <summary>
        /// String array under field key 3613442160u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0210(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3613442160u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2691166438u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0211(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2691166438u]);
        }
        
        /// <summary>
        /// Reads field key 963551580u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0212(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[963551580u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1040409925u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0216(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1040409925u]);
        }
        
        /// <summary>
        /// String array stored under field key 1225020883u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0217(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1225020883u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3652929602u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0218(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3652929602u]);
        }
        
        /// <summary>
        /// Wraps field key 4069923713u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0228(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4069923713u]);
        }
        
        /// <summary>
        /// String array under field key 2240883479u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0229(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2240883479u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3847660274u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0230(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3847660274u]);
        }
        
        /// <summary>
        /// Reads field key 2454819428u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0231(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2454819428u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 190366686u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN0232(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[190366686u]);
        }
        
        /// <summary>
        /// String array stored under field key 2086662984u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0233(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2086662984u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3795543787u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0234(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3795543787u]);
        }
        
        /// <summary>
        /// Wraps field key 2503759485u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0235(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2503759485u]);
        }
        
        /// <summary>
        /// String array under field key 204801991u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0236(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[204801991u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2066888529u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0237(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2066888529u]);
        }
        
        /// <summary>
        /// Reads field key 3951897280u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0238(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3951897280u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2626296406u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0239(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2626296406u]);
        }
        
        /// <summary>
        /// String array stored under field key 2853647413u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0240(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2853647413u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3708814499u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0241(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3708814499u]);
        }
        
        /// <summary>
        /// Wraps field key 1142510873u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0242(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1142510873u]);
        }
        
        /// <summary>
        /// String array under field key 857630095u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0243(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[857630095u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 2910515244u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0244(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2910515244u]);
        }
        
        /// <summary>
        /// Reads field key 3665674426u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0245(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3665674426u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 1131712768u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getN0246(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1131712768u]);
        }
        
        /// <summary>
        /// String array stored under field key 879993238u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0247(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[879993238u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2764880903u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0248(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2764880903u]);
        }
        
        /// <summary>
        /// Wraps field key 3553332369u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getN0249(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3553332369u]);
        }
        
        /// <summary>
        /// String array under field key 3003909492u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getN0250(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3003909492u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3289069026u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getN0251(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3289069026u]);
        }
        
        /// <summary>
        /// Reads field key 1560437848u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getN0252(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1560437848u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 704992462u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getN0253(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[704992462u]);
        }
        
        /// <summary>
        /// String array stored under field key 3026305389u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getN0254(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3026305389u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 2552321719u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getN0260(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2552321719u]);
        }
        
        /// <summary>
        /// Wraps field key 623413131u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getP01(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[623413131u]);
        }
        
        /// <summary>
        /// String array under field key 3156334129u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getP02(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3156334129u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 3408324263u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getP03(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3408324263u]);
        }
        
        /// <summary>
        /// Reads field key 1430418180u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getP04(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1430418180u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 574964626u on each call; null when key has no row.
        /// </summary>
        public IArray<string> getP05(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[574964626u]);
        }
        
        /// <summary>
        /// String array stored under field key 3142324776u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getP06(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3142324776u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 3427476158u wrapped
        /// as strings.
        /// </summary>
        public IArray<string> getP07(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3427476158u]);
        }
        
        /// <summary>
        /// Wraps field key 1559510831u of the row for key; an absent row yields null, not an empty
        /// array.
        /// </summary>
        public IArray<string> getP08(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1559510831u]);
        }
        
        /// <summary>
        /// String array under field key 737349561u for the row found by key; null if there is no
        /// such row.
        /// </summary>
        public IArray<string> getP09(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[737349561u]);
        }
        
        /// <summary>
        /// Returns null for an unmatched key, otherwise wraps field key 1261733468u of the row as
        /// strings.
        /// </summary>
        public IArray<string> getP10(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1261733468u]);
        }
        
        /// <summary>
        /// Reads field key 1010022090u from the row for key as a string array; a missing row gives
        /// null.
        /// </summary>
        public IArray<string> getP11(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1010022090u]);
        }
        
        /// <summary>
        /// Builds a fresh wrapper over field key 2772100976u on each call; null when key has no
        /// row.
        /// </summary>
        public IArray<string> getP12(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2772100976u]);
        }
        
        /// <summary>
        /// String array stored under field key 3527268326u in the row for key; null for an unknown
        /// key.
        /// </summary>
        public IArray<string> getP13(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3527268326u]);
        }
        
        /// <summary>
        /// Returns null if get(key) finds nothing, else the Array at field key 1280918085u wrapped
        /// as strings; it is the last of the string-key getters.
        /// </summary>
        public IArray<string> getP14(string key)
        {
            var currentData = get(key);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1280918085u]);
        }
        
        /// <summary>
        /// Finds the row by the uint keyHash instead of a string, then reads the same field key,
        /// 3208210256u, as getId(string), including the string.Empty result for a missing row.
        /// </summary>
        public string getId(uint keyHash)
        {
            // The uint overload of get is used here; its result is checked for null just as in the
            // string-key path.
            ParameterTable.Map currentData = get(keyHash);
            if(currentData == null)
                return string.Empty;

            return (string)currentData[3208210256u];
        }
        
        /// <summary>
        /// Row chosen by keyHash; reads field key 865077745u as getN01(string) does, and returns
        /// null when no row matches.
        /// </summary>
        public IArray<string> getN01(uint keyHash)
        {
            var currentData = get(keyHash);
            // As in the string-key getters, null here means no row; an empty field is not turned
            // into null.
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[865077745u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2862176331u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN02(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2862176331u]);
        }
        
        /// <summary>
        /// Same field key 3718146269u as the string-key getN03; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN03(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3718146269u]);
        }
        
        /// <summary>
        /// Wraps field key 1140522366u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN04(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1140522366u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 889048552u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN05(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[889048552u]);
        }
        
        /// <summary>
        /// Same field key 2918489170u as the string-key getN06; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN06(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2918489170u]);
        }
        
        /// <summary>
        /// Wraps field key 3673402564u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN07(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3673402564u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1246540117u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN08(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1246540117u]);
        }
        
        /// <summary>
        /// Same field key 1028358595u as the string-key getN09; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN09(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1028358595u]);
        }
        
        /// <summary>
        /// Wraps field key 1569458214u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN10(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1569458214u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 713767088u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN11(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[713767088u]);
        }
        
        /// <summary>
        /// Same field key 3011668234u as the string-key getN12; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN12(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3011668234u]);
        }
        
        /// <summary>
        /// Wraps field key 3297073564u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN13(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3297073564u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1524747327u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN14(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1524747327u]);
        }
        
        /// <summary>
        /// Same field key 770112681u as the string-key getN15; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN15(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[770112681u]);
        }
        
        /// <summary>
        /// Wraps field key 3035606291u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN16(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3035606291u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3286801797u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN17(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3286801797u]);
        }
        
        /// <summary>
        /// Same field key 1398243348u as the string-key getN18; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN18(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1398243348u]);
        }
        
        /// <summary>
        /// Wraps field key 609267842u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN19(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[609267842u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1990286309u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN20(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1990286309u]);
        }
        
        /// <summary>
        /// Same field key 27683699u as the string-key getN21; the row is picked by keyHash, null if
        /// absent.
        /// </summary>
        public IArray<string> getN21(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[27683699u]);
        }
        
        /// <summary>
        /// Wraps field key 2561620681u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN22(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2561620681u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4020767327u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN23(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4020767327u]);
        }
        
        /// <summary>
        /// Same field key 1909235708u as the string-key getN24; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN24(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1909235708u]);
        }
        
        /// <summary>
        /// Wraps field key 114012010u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN25(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[114012010u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2680356560u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN26(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2680356560u]);
        }
        
        /// <summary>
        /// Same field key 3905277510u as the string-key getN27; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN27(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3905277510u]);
        }
        
        /// <summary>
        /// Wraps field key 2021315543u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN28(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2021315543u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 259908417u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN29(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[259908417u]);
        }
        
        /// <summary>
        /// Same field key 1874487972u as the string-key getN30; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN30(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1874487972u]);
        }
        
        /// <summary>
        /// Wraps field key 415062578u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN31(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[415062578u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2176060296u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN32(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2176060296u]);
        }
        
        /// <summary>
        /// Same field key 4138941214u as the string-key getN33; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN33(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4138941214u]);
        }
        
        /// <summary>
        /// Wraps field key 1758965437u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN34(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1758965437u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 533765675u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN35(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[533765675u]);
        }
        
        /// <summary>
        /// Same field key 2262421393u as the string-key getN36; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN36(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2262421393u]);
        }
        
        /// <summary>
        /// Wraps field key 4057923335u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN37(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4057923335u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1633804950u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN38(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1633804950u]);
        }
        
        /// <summary>
        /// Same field key 375837184u as the string-key getN39; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN39(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[375837184u]);
        }
        
        /// <summary>
        /// Wraps field key 553385059u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN40(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[553385059u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1476185333u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN41(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1476185333u]);
        }
        
        /// <summary>
        /// Same field key 3472203087u as the string-key getN42; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN42(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3472203087u]);
        }
        
        /// <summary>
        /// Wraps field key 3119689177u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN43(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3119689177u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 664156282u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN44(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[664156282u]);
        }
        
        /// <summary>
        /// Same field key 1351682284u as the string-key getN45; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN45(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1351682284u]);
        }
        
        /// <summary>
        /// Wraps field key 3382204758u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN46(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3382204758u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3198118336u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN47(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3198118336u]);
        }
        
        /// <summary>
        /// Same field key 773878865u as the string-key getN48; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN48(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[773878865u]);
        }
        
        /// <summary>
        /// Wraps field key 1495745735u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN49(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1495745735u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 971033890u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN50(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[971033890u]);
        }
        
        /// <summary>
        /// Same field key 1323826612u as the string-key getN51; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN51(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1323826612u]);
        }
        
        /// <summary>
        /// Wraps field key 3622743054u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN52(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3622743054u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2699664536u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN53(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2699664536u]);
        }
        
        /// <summary>
        /// Same field key 1049430331u as the string-key getN54; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN54(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1049430331u]);
        }
        
        /// <summary>
        /// Wraps field key 1233795501u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN55(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1233795501u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3498272791u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN56(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3498272791u]);
        }
        
        /// <summary>
        /// Same field key 2810468481u as the string-key getN57; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN57(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2810468481u]);
        }
        
        /// <summary>
        /// Wraps field key 926631184u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN58(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[926631184u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1077704070u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN59(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1077704070u]);
        }
        
        /// <summary>
        /// Same field key 315465441u as the string-key getN60; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN60(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[315465441u]);
        }
        
        /// <summary>
        /// Wraps field key 1707781751u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN61(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1707781751u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4240703437u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN62(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4240703437u]);
        }
        
        /// <summary>
        /// Same field key 2344931163u as the string-key getN63; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN63(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2344931163u]);
        }
        
        /// <summary>
        /// Wraps field key 362830584u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN64(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[362830584u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1655138926u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN65(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1655138926u]);
        }
        
        /// <summary>
        /// Same field key 4222499796u as the string-key getN66; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN66(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4222499796u]);
        }
        
        /// <summary>
        /// Wraps field key 2359888706u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN67(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2359888706u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 471209683u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN68(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[471209683u]);
        }
        
        /// <summary>
        /// Same field key 1402712316u as the string-key getN0007; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0007(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1402712316u]);
        }
        
        /// <summary>
        /// Wraps field key 3273960813u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0008(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3273960813u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3022233083u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0009(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3022233083u]);
        }
        
        /// <summary>
        /// Same field key 3571717150u as the string-key getN0010; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0010(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3571717150u]);
        }
        
        /// <summary>
        /// Wraps field key 2749572232u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0011(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2749572232u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 988443954u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0012(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[988443954u]);
        }
        
        /// <summary>
        /// Same field key 1307395492u as the string-key getN0013; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0013(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1307395492u]);
        }
        
        /// <summary>
        /// Wraps field key 3549024263u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0014(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3549024263u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2760827025u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0015(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2760827025u]);
        }
        
        /// <summary>
        /// Same field key 1032302891u as the string-key getN0016; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0016(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1032302891u]);
        }
        
        /// <summary>
        /// Wraps field key 1249935805u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0017(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1249935805u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3661601836u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0018(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3661601836u]);
        }
        
        /// <summary>
        /// Same field key 2906172602u as the string-key getN0019; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0019(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2906172602u]);
        }
        
        /// <summary>
        /// Wraps field key 4291381213u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0020(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4291381213u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2295232331u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0021(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2295232331u]);
        }
        
        /// <summary>
        /// Same field key 298264305u as the string-key getN0022; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0022(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[298264305u]);
        }
        
        /// <summary>
        /// Wraps field key 1723864679u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0023(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1723864679u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4171531204u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0024(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4171531204u]);
        }
        
        /// <summary>
        /// Same field key 2409870162u as the string-key getN0025; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0025(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2409870162u]);
        }
        
        /// <summary>
        /// Wraps field key 380297960u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0026(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[380297960u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1638781566u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0027(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1638781566u]);
        }
        
        /// <summary>
        /// Same field key 4044541935u as the string-key getN0028; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0028(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4044541935u]);
        }
        
        /// <summary>
        /// Wraps field key 2249588601u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0029(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2249588601u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3872552604u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0030(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3872552604u]);
        }
        
        /// <summary>
        /// Same field key 2446673418u as the string-key getN0031; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0031(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2446673418u]);
        }
        
        /// <summary>
        /// Wraps field key 148641712u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0032(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[148641712u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2145068838u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0033(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2145068838u]);
        }
        
        /// <summary>
        /// Same field key 3787436677u as the string-key getN0034; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0034(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3787436677u]);
        }
        
        /// <summary>
        /// Wraps field key 2528674323u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0035(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2528674323u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 263312297u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0036(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[263312297u]);
        }
        
        /// <summary>
        /// Same field key 2025251647u as the string-key getN0037; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0037(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2025251647u]);
        }
        
        /// <summary>
        /// Wraps field key 3892969134u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0038(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3892969134u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2668547640u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0039(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2668547640u]);
        }
        
        /// <summary>
        /// Same field key 2845040731u as the string-key getN0040; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0040(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2845040731u]);
        }
        
        /// <summary>
        /// Wraps field key 3734294733u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0041(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3734294733u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1201504631u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0042(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1201504631u]);
        }
        
        /// <summary>
        /// Same field key 815444449u as the string-key getN0043; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0043(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[815444449u]);
        }
        
        /// <summary>
        /// Wraps field key 2935891010u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0044(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2935891010u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3656979668u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0045(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3656979668u]);
        }
        
        /// <summary>
        /// Same field key 1089488238u as the string-key getN0046; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0046(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1089488238u]);
        }
        
        /// <summary>
        /// Wraps field key 938964472u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0047(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[938964472u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2806540393u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0048(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2806540393u]);
        }
        
        /// <summary>
        /// Same field key 3494861055u as the string-key getN0049; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0049(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3494861055u]);
        }
        
        /// <summary>
        /// Wraps field key 2961756442u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0050(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2961756442u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3348095372u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0051(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3348095372u]);
        }
        
        /// <summary>
        /// Same field key 1585885238u as the string-key getN0052; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0052(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1585885238u]);
        }
        
        /// <summary>
        /// Wraps field key 696352928u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0053(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[696352928u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3085243651u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0054(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3085243651u]);
        }
        
        /// <summary>
        /// Same field key 3236046229u as the string-key getN0055; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0055(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3236046229u]);
        }
        
        /// <summary>
        /// Wraps field key 1508602927u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0056(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1508602927u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 787236025u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0057(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[787236025u]);
        }
        
        /// <summary>
        /// Same field key 3193133352u as the string-key getN0058; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0058(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3193133352u]);
        }
        
        /// <summary>
        /// Wraps field key 3377752510u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0059(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3377752510u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2611315417u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0060(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2611315417u]);
        }
        
        /// <summary>
        /// Same field key 3970085455u as the string-key getN0061; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0061(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3970085455u]);
        }
        
        /// <summary>
        /// Wraps field key 1974199285u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0062(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1974199285u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 44880739u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0063(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[44880739u]);
        }
        
        /// <summary>
        /// Same field key 2630371008u as the string-key getN0064; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0064(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2630371008u]);
        }
        
        /// <summary>
        /// Wraps field key 3956242006u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0065(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3956242006u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1925588972u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0066(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1925588972u]);
        }
        
        /// <summary>
        /// Same field key 96540538u as the string-key getN0067; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0067(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[96540538u]);
        }
        
        /// <summary>
        /// Wraps field key 2508065515u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0068(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2508065515u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3799595645u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0069(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3799595645u]);
        }
        
        /// <summary>
        /// Same field key 2193535896u as the string-key getN0070; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0070(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2193535896u]);
        }
        
        /// <summary>
        /// Wraps field key 4122575630u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0071(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4122575630u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1823527604u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0072(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1823527604u]);
        }
        
        /// <summary>
        /// Same field key 465035810u as the string-key getN0073; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0073(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[465035810u]);
        }
        
        /// <summary>
        /// Wraps field key 2245228417u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0074(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2245228417u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1809651373u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0076(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1809651373u]);
        }
        
        /// <summary>
        /// Same field key 484058683u as the string-key getN0077; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0077(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[484058683u]);
        }
        
        /// <summary>
        /// Wraps field key 2355444650u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0078(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2355444650u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4217506620u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0079(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4217506620u]);
        }
        
        /// <summary>
        /// Same field key 86421335u as the string-key getN0080; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0080(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[86421335u]);
        }
        
        /// <summary>
        /// Wraps field key 1914806209u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0081(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1914806209u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3945320059u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0082(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3945320059u]);
        }
        
        /// <summary>
        /// Same field key 2620391149u as the string-key getN0083; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0083(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2620391149u]);
        }
        
        /// <summary>
        /// Wraps field key 38497102u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0084(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[38497102u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1967938520u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0085(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1967938520u]);
        }
        
        /// <summary>
        /// Same field key 3963947618u as the string-key getN0086; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0086(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3963947618u]);
        }
        
        /// <summary>
        /// Wraps field key 2604808948u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0087(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2604808948u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 201140069u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0088(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[201140069u]);
        }
        
        /// <summary>
        /// Same field key 2096764915u as the string-key getN0089; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0089(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2096764915u]);
        }
        
        /// <summary>
        /// Wraps field key 473800214u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0090(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[473800214u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1799007872u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0091(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1799007872u]);
        }
        
        /// <summary>
        /// Same field key 4063493946u as the string-key getN0092; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0092(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4063493946u]);
        }
        
        /// <summary>
        /// Wraps field key 458250767u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0094(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[458250767u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1817668249u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0095(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1817668249u]);
        }
        
        /// <summary>
        /// Same field key 4116593443u as the string-key getN0096; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0096(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4116593443u]);
        }
        
        /// <summary>
        /// Wraps field key 2186873781u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0097(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2186873781u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 317068836u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0098(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[317068836u]);
        }
        
        /// <summary>
        /// Same field key 1709254322u as the string-key getN0099; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0099(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1709254322u]);
        }
        
        /// <summary>
        /// Wraps field key 3426570088u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0100(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3426570088u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3141173246u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0101(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3141173246u]);
        }
        
        /// <summary>
        /// Same field key 573779524u as the string-key getN0102; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0102(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[573779524u]);
        }
        
        /// <summary>
        /// Wraps field key 1429479122u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0103(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1429479122u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3411053425u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0104(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3411053425u]);
        }
        
        /// <summary>
        /// Same field key 3159866343u as the string-key getN0105; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0105(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3159866343u]);
        }
        
        /// <summary>
        /// Wraps field key 626977373u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0106(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[626977373u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1381620427u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0107(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1381620427u]);
        }
        
        /// <summary>
        /// Same field key 3269904218u as the string-key getN0108; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0108(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3269904218u]);
        }
        
        /// <summary>
        /// Wraps field key 3051485132u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0109(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3051485132u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2773256870u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0115(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2773256870u]);
        }
        
        /// <summary>
        /// Same field key 4262145514u as the string-key getN0120; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0120(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4262145514u]);
        }
        
        /// <summary>
        /// Wraps field key 392726751u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0126(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[392726751u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3922433177u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0138(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3922433177u]);
        }
        
        /// <summary>
        /// Same field key 2664211471u as the string-key getN0139; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0139(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2664211471u]);
        }
        
        /// <summary>
        /// Wraps field key 3747003130u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0141(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3747003130u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1180691264u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0142(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1180691264u]);
        }
        
        /// <summary>
        /// Same field key 827907030u as the string-key getN0143; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0143(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[827907030u]);
        }
        
        /// <summary>
        /// Wraps field key 2939965045u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0144(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2939965045u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3627777763u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0145(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3627777763u]);
        }
        
        /// <summary>
        /// Same field key 2794062430u as the string-key getN0148; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0148(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2794062430u]);
        }
        
        /// <summary>
        /// Wraps field key 3515691720u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0149(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3515691720u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1598347777u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0152(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1598347777u]);
        }
        
        /// <summary>
        /// Same field key 3056041780u as the string-key getN0154; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0154(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3056041780u]);
        }
        
        /// <summary>
        /// Wraps field key 3240120226u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0155(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3240120226u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2590501102u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0160(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2590501102u]);
        }
        
        /// <summary>
        /// Same field key 57588052u as the string-key getN0163; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0163(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[57588052u]);
        }
        
        /// <summary>
        /// Wraps field key 2634689783u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0164(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2634689783u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3926727777u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0165(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3926727777u]);
        }
        
        /// <summary>
        /// Same field key 1929661915u as the string-key getN0166; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0166(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1929661915u]);
        }
        
        /// <summary>
        /// Wraps field key 67337549u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0167(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[67337549u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2495373532u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0168(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2495373532u]);
        }
        
        /// <summary>
        /// Same field key 3820703818u as the string-key getN0169; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0169(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3820703818u]);
        }
        
        /// <summary>
        /// Wraps field key 2205997487u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0170(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2205997487u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4101761337u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0171(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4101761337u]);
        }
        
        /// <summary>
        /// Same field key 1836234883u as the string-key getN0172; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0172(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1836234883u]);
        }
        
        /// <summary>
        /// Wraps field key 443910165u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0173(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[443910165u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2215714230u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0174(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2215714230u]);
        }
        
        /// <summary>
        /// Same field key 4078316832u as the string-key getN0175; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0175(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4078316832u]);
        }
        
        /// <summary>
        /// Wraps field key 1780448410u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0176(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1780448410u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 488131596u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0177(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[488131596u]);
        }
        
        /// <summary>
        /// Same field key 2376552861u as the string-key getN0178; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0178(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2376552861u]);
        }
        
        /// <summary>
        /// Wraps field key 4204814603u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0179(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4204814603u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 82101600u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0180(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[82101600u]);
        }
        
        /// <summary>
        /// Same field key 1944319478u as the string-key getN0181; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0181(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1944319478u]);
        }
        
        /// <summary>
        /// Wraps field key 3941246028u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0182(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3941246028u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2649593050u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0183(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2649593050u]);
        }
        
        /// <summary>
        /// Same field key 59310457u as the string-key getN0184; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0184(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[59310457u]);
        }
        
        /// <summary>
        /// Wraps field key 1955475951u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0185(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1955475951u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3985072213u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0186(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3985072213u]);
        }
        
        /// <summary>
        /// Same field key 2592100547u as the string-key getN0187; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0187(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2592100547u]);
        }
        
        /// <summary>
        /// Wraps field key 171920722u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0188(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[171920722u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2100854212u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0189(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2100854212u]);
        }
        
        /// <summary>
        /// Same field key 503313441u as the string-key getN0190; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0190(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[503313441u]);
        }
        
        /// <summary>
        /// Wraps field key 1794688183u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0191(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1794688183u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4092695821u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0192(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4092695821u]);
        }
        
        /// <summary>
        /// Same field key 2230756763u as the string-key getN0193; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0193(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2230756763u]);
        }
        
        /// <summary>
        /// Wraps field key 445788216u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0194(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[445788216u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1838481582u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0195(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1838481582u]);
        }
        
        /// <summary>
        /// Same field key 4103885076u as the string-key getN0196; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0196(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4103885076u]);
        }
        
        /// <summary>
        /// Wraps field key 2207998338u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0197(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2207998338u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 321158163u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0198(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[321158163u]);
        }
        
        /// <summary>
        /// Same field key 1680034949u as the string-key getN0199; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0199(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1680034949u]);
        }
        
        /// <summary>
        /// Wraps field key 3464229169u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0200(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3464229169u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3111960999u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0201(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3111960999u]);
        }
        
        /// <summary>
        /// Same field key 544575517u as the string-key getN0202; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0202(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[544575517u]);
        }
        
        /// <summary>
        /// Wraps field key 1467129995u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0203(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1467129995u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3373675816u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0204(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3373675816u]);
        }
        
        /// <summary>
        /// Same field key 3188786622u as the string-key getN0205; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0205(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3188786622u]);
        }
        
        /// <summary>
        /// Wraps field key 655905796u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0206(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[655905796u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1344234642u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0207(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1344234642u]);
        }
        
        /// <summary>
        /// Same field key 3231742211u as the string-key getN0208; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0208(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3231742211u]);
        }
        
        /// <summary>
        /// Wraps field key 3081193877u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0209(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3081193877u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3613442160u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0210(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3613442160u]);
        }
        
        /// <summary>
        /// Same field key 2691166438u as the string-key getN0211; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0211(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2691166438u]);
        }
        
        /// <summary>
        /// Wraps field key 963551580u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0212(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[963551580u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1040409925u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0216(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1040409925u]);
        }
        
        /// <summary>
        /// Same field key 1225020883u as the string-key getN0217; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0217(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1225020883u]);
        }
        
        /// <summary>
        /// Wraps field key 3652929602u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0218(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3652929602u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 4069923713u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0228(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[4069923713u]);
        }
        
        /// <summary>
        /// Same field key 2240883479u as the string-key getN0229; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0229(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2240883479u]);
        }
        
        /// <summary>
        /// Wraps field key 3847660274u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0230(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3847660274u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2454819428u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0231(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2454819428u]);
        }
        
        /// <summary>
        /// Same field key 190366686u as the string-key getN0232; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0232(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[190366686u]);
        }
        
        /// <summary>
        /// Wraps field key 2086662984u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0233(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2086662984u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3795543787u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0234(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3795543787u]);
        }
        
        /// <summary>
        /// Same field key 2503759485u as the string-key getN0235; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0235(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2503759485u]);
        }
        
        /// <summary>
        /// Wraps field key 204801991u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0236(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[204801991u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2066888529u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0237(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2066888529u]);
        }
        
        /// <summary>
        /// Same field key 3951897280u as the string-key getN0238; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0238(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3951897280u]);
        }
        
        /// <summary>
        /// Wraps field key 2626296406u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0239(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2626296406u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2853647413u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0240(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2853647413u]);
        }
        
        /// <summary>
        /// Same field key 3708814499u as the string-key getN0241; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0241(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3708814499u]);
        }
        
        /// <summary>
        /// Wraps field key 1142510873u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0242(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1142510873u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 857630095u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0243(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[857630095u]);
        }
        
        /// <summary>
        /// Same field key 2910515244u as the string-key getN0244; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0244(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2910515244u]);
        }
        
        /// <summary>
        /// Wraps field key 3665674426u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0245(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3665674426u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1131712768u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0246(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1131712768u]);
        }
        
        /// <summary>
        /// Same field key 879993238u as the string-key getN0247; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0247(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[879993238u]);
        }
        
        /// <summary>
        /// Wraps field key 2764880903u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0248(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2764880903u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3553332369u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0249(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3553332369u]);
        }
        
        /// <summary>
        /// Same field key 3003909492u as the string-key getN0250; the row is picked by keyHash,
        /// null if absent.
        /// </summary>
        public IArray<string> getN0250(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3003909492u]);
        }
        
        /// <summary>
        /// Wraps field key 3289069026u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0251(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3289069026u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 1560437848u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0252(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1560437848u]);
        }
        
        /// <summary>
        /// Same field key 704992462u as the string-key getN0253; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getN0253(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[704992462u]);
        }
        
        /// <summary>
        /// Wraps field key 3026305389u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getN0254(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3026305389u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2552321719u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getN0260(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2552321719u]);
        }
        
        /// <summary>
        /// Same field key 623413131u as the string-key getP01; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getP01(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[623413131u]);
        }
        
        /// <summary>
        /// Wraps field key 3156334129u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getP02(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3156334129u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3408324263u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getP03(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3408324263u]);
        }
        
        /// <summary>
        /// Same field key 1430418180u as the string-key getP04; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getP04(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1430418180u]);
        }
        
        /// <summary>
        /// Wraps field key 574964626u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getP05(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[574964626u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 3142324776u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getP06(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3142324776u]);
        }
        
        /// <summary>
        /// Same field key 3427476158u as the string-key getP07; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getP07(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3427476158u]);
        }
        
        /// <summary>
        /// Wraps field key 1559510831u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getP08(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1559510831u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 737349561u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getP09(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[737349561u]);
        }
        
        /// <summary>
        /// Same field key 1261733468u as the string-key getP10; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getP10(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1261733468u]);
        }
        
        /// <summary>
        /// Wraps field key 1010022090u of the row for keyHash; a missing row gives null.
        /// </summary>
        public IArray<string> getP11(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1010022090u]);
        }
        
        /// <summary>
        /// keyHash variant reading field key 2772100976u; null if get(keyHash) finds no row.
        /// </summary>
        public IArray<string> getP12(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[2772100976u]);
        }
        
        /// <summary>
        /// Same field key 3527268326u as the string-key getP13; the row is picked by keyHash, null
        /// if absent.
        /// </summary>
        public IArray<string> getP13(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[3527268326u]);
        }
        
        /// <summary>
        /// Last keyHash getter: wraps field key 1280918085u of the row for keyHash, or returns null
        /// when get finds no row.
        /// </summary>
        public IArray<string> getP14(uint keyHash)
        {
            var currentData = get(keyHash);
            if(currentData == null)
                return null;

            return new MsgPackArray<string>((Array)currentData[1280918085u]);
        }
    }
}
