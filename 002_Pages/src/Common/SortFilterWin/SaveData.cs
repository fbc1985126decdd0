/*
 * Keeps one named pair of filter and sort settings and persists them through AppInfo, under keys
 * built from that name. The constructor starts from the given defaults and lets loadCore replace
 * each one with its stored form. That happens only when the stored format version matches and the
 * stored structure agrees with the default, so the defaults passed in decide which stored data is
 * accepted. save writes the public fields back through saveCore, so callers change filterSetting
 * or sortSetting and then call save.
 */
using UnityEngine;

using Diagnostics;

namespace Common.SortFilterWin
{
    public sealed class SaveData
    {
        /// <summary>
        /// Stored under SFW_FV_ plus the name. Any other stored value makes loadCore keep both
        /// defaults.
        /// </summary>
        private const int FORMAT_VER = 7;

        public SaveData(
            string name,
            FilterChunk.Setting defaultFilterSetting,
            SortChunk.Setting defaultSortSetting)
        {
            Name = name;

            filterSetting = defaultFilterSetting;
            sortSetting = defaultSortSetting;

            // The defaults are assigned first, so whatever loadCore rejects leaves the defaults in
            // place.
            loadCore(name , ref filterSetting, ref sortSetting);
        }

        public string Name { get; private set; }

        public FilterChunk.Setting filterSetting;
        public SortChunk.Setting sortSetting;

        public void save()
        {
            saveCore(Name, filterSetting, sortSetting);
        }

        static void loadCore(
            string name,
            ref FilterChunk.Setting filterSetting, ref SortChunk.Setting sortSetting)
        {
            // save format versionが一緒でなければ、
            // 定義されているものがひとつでも変更されている可能性がある
            if (AppInfo.loadInteger("SFW_FV_" + name) != FORMAT_VER)
            {
                return;
            }

            // A null default skips the filter section and leaves it null, since the default is
            // needed to check the stored structure.
            if (null != filterSetting)
            {
                var filterKey = "SFW_F_" + name;
                var filterJsonStr = AppInfo.loadString(filterKey);
                FilterChunk.Setting newFilterSetting = null;
                // A null or empty string, or one that fails to deserialize (after a warning is
                // logged), leaves the default in place.
                if (!string.IsNullOrEmpty(filterJsonStr))
                {
                    try
                    {
                        newFilterSetting = FilterChunk.Setting.deserialize(filterJsonStr);
                    }
                    catch (System.Exception e)
                    {
                        newFilterSetting = null;
                        Error.warn("deserialize error [" + filterKey
                            + "] : json=\n" + filterJsonStr + "\n\nstack trace=" + e.StackTrace);
                    }
                }
                if (null != newFilterSetting)
                {
                    bool isEqualDefault = true;
                    // Stored data is accepted only with the same number of categories, the same
                    // number of params in each, and the same item1 at every position. For example,
                    // defaults with 2 categories of 3 and 4 params need a stored setting with
                    // exactly that shape and those ids.
                    if (newFilterSetting.categorySetting.Length != filterSetting.categorySetting.Length)
                    {
                        isEqualDefault = false;
                    }
                    else
                    {
                        for (int i = 0; i < newFilterSetting.categorySetting.Length; ++i)
                        {
                            if (newFilterSetting.categorySetting[i].categoryParams.Length
                                != filterSetting.categorySetting[i].categoryParams.Length)
                            {
                                isEqualDefault = false;
                                break;
                            }
                            for (int j = 0; j < newFilterSetting.categorySetting[i].categoryParams.Length; ++j)
                            {
                                if (newFilterSetting.categorySetting[i].categoryParams[j].item1 != filterSetting.categorySetting[i].categoryParams[j].item1)
                                {
                                    isEqualDefault = false;
                                    break;
                                }
                            }
                            if (!isEqualDefault)
                            {
                                break;
                            }
                        }
                    }

                    // ソートの項目かにに違いがあるなら、
                    // そもそも同じ意図で作成された設定ではないと判断、読み込まない
                    if (isEqualDefault)
                    {
                        // それ以外を利用する
                        for (int i = 0; i < newFilterSetting.categorySetting.Length; ++i)
                        {
                            // A failure in one category is logged and the loop moves on to the
                            // next, leaving that category's remaining item3 values as stored.
                            try
                            {
                                for (int j = 0; j < newFilterSetting.categorySetting[i].categoryParams.Length; ++j)
                                {
                                    // item3 always comes from the current default; the other
                                    // fields come from the stored data.
                                    newFilterSetting.categorySetting[i].categoryParams[j].item3 = filterSetting.categorySetting[i].categoryParams[j].item3;                                   
                                }
                            }
                            catch (System.Exception e)
                            {
                                Error.warn(e.Message);
                            }
                        }
                        filterSetting = newFilterSetting;
                    }
                }
            }

            // The sort setting follows the same pattern with a different check: OrderByList must
            // match the default element by element using !=, and if it does, the whole stored
            // setting replaces the default.
            if (null != sortSetting)
            {
                var sortKey = "SFW_S_" + name;
                var sortJsonStr = AppInfo.loadString(sortKey);
                SortChunk.Setting newSortSetting = null;
                if (!string.IsNullOrEmpty(sortJsonStr))
                {
                    try
                    {
                        newSortSetting = SortChunk.Setting.deserialize(sortJsonStr);
                    }
                    catch(System.Exception e)
                    {
                        newSortSetting = null;
                        Error.warn("deserialize error [" + sortKey
                            + "] : json=\n" + sortJsonStr + "\n\nstack trace=" + e.StackTrace);
                    }
                }

                if(null != newSortSetting)
                {
                    bool isEqualDefault = true;
                    if (newSortSetting.OrderByList.Length != sortSetting.OrderByList.Length)
                    {
                        isEqualDefault = false;
                    }
                    else
                    {
                        for (int i = 0; i < newSortSetting.OrderByList.Length; ++i)
                        {
                            if (newSortSetting.OrderByList[i] != sortSetting.OrderByList[i])
                            {
                                isEqualDefault = false;
                                break;
                            }
                        }
                    }

                    // ソートの項目かにに違いがあるなら、
                    // そもそも同じ意図で作成された設定ではないと判断、読み込まない
                    if (isEqualDefault)
                    {
                        // それ以外を利用する
                        sortSetting = newSortSetting;
                    }
                }
            }
        }

        static void saveCore(
            string name,
            FilterChunk.Setting filterSetting, SortChunk.Setting sortSetting)
        {
            // The version is written first and independently of the settings, so it is stored even
            // when a serialize call fails.
            AppInfo.saveInteger("SFW_FV_" + name , FORMAT_VER);

            // A null setting writes nothing, so any earlier string stored under its key stays.
            if (null != filterSetting)
            {
                var filterKey = "SFW_F_" + name;

                string filterJsonStr;
                // If serialize throws, a warning is logged and the previously stored string is
                // kept.
                try
                {
                    filterJsonStr = filterSetting.serialize();
                }
                catch
                {
                    filterJsonStr = null;
                    Error.warn("deserialize error [" + filterKey
                        + "] :\n" + filterJsonStr);
                }

                if (null != filterJsonStr)
                {
                    AppInfo.saveString(filterKey, filterJsonStr);
                }
            }
            if (null != sortSetting)
            {
                var sortKey = "SFW_S_" + name;

                string sortJsonStr;
                try
                {
                    sortJsonStr = sortSetting.serialize();
                }
                catch
                {
                    sortJsonStr = null;
                    Error.warn("deserialize error [" + sortKey
                        + "] :\n" + sortJsonStr);
                }

                if(null != sortJsonStr)
                {
                    AppInfo.saveString(sortKey, sortJsonStr);
                }
            }
        }
    }
}
