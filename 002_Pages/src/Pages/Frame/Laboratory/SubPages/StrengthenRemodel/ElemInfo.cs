/*
 * Wraps one armament list entry for the strengthen and remodel screen, copying its favourite and
 * equipped flags and never marking it selected. The screen mode and block mode given at
 * construction decide which icons are usable through IsValidIcon. The recipe and remodel flags
 * start false and can only be turned on by setHasRecipe, so it must run before IsValidIcon gives a
 * useful answer outside strengthen mode. isEqual matches entries across lists, and the max checks
 * report level and quality limits.
 */
using System.Collections.Generic;

namespace Pages
{
    namespace Frame
    {
        namespace Laboratory
        {
            namespace SubPages.StrengthenRemodel
            {
                /// <summary>カタログの一つの要素の情報</summary>
                public class ElemInfo : ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo
                {
                    // 合成の素材リストに乗っているか
                    bool hasRecipe_;

                    // 改修の素材リストに乗っているか
                    bool hasRemodel_;

                    /// <summary>
                    /// Fixed at construction and read only by IsValidIcon.
                    /// </summary>
                    Main.Mode mode_;

                    ArmamentTop.SubPages.ArmamentList.ArmaBlock.Mode blockMode_;

                    public ElemInfo(ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo info, Main.Mode mode, ArmamentTop.SubPages.ArmamentList.ArmaBlock.Mode blockMode)
                        : base(info)
                    {
                        // 選択させない
                        this.isSelected = false;

                        this.IsFav = info.IsFav;

                        this.IsEquipment = info.IsEquipment;

                        mode_ = mode;

                        blockMode_ = blockMode;
                    }

                    /// <summary>アイコンが有効か</summary>
                    public override bool IsValidIcon
                    {
                        get
                        {
                            // In strengthen mode only the level matters. An entry at level 50 of
                            // 50 is disabled, and a data-less entry stays enabled because isLvMax
                            // returns false for it.
                            if (mode_ == Main.Mode.Strengthen)
                            {
                                return !isLvMax();
                            }

                            // In the losing block an entry must also have a recipe and be neither
                            // a favourite nor equipped, so protected items can't be picked.
                            if(blockMode_ == ArmamentTop.SubPages.ArmamentList.ArmaBlock.Mode.Losing)
                            {
                                return hasRecipe_ && !this.IsFav && !this.IsEquipment;
                            }
                            else
                            {
                                return hasRecipe_;
                            }
                        }
                    }

                    public bool HasRecipe
                    {
                        get { return hasRecipe_; }
                    }
                    public bool HasRemodel
                    {
                        get { return hasRemodel_; }
                    }

                    /// <summary>
                    /// List.BinarySearch needs both lists sorted ascending, or the result is
                    /// undefined. The flags are only ever set to true, so a later call with other
                    /// lists never clears a match from an earlier call.
                    /// </summary>
                    public void setHasRecipe(List<uint> src, List<uint> dst)
                    {
                        if (src.BinarySearch(id) >= 0)
                        {
                            hasRecipe_ = true;
                        }

                        if (dst.BinarySearch(id) >= 0)
                        {
                            hasRemodel_ = true;
                        }
                    }

                    public bool isEqual(ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo info)
                    {
                        // The category is checked first, so entries in different major groups
                        // never match even when their ids agree.
                        if (this.category != info.category)
                        { // 大分類違う
                            return false;
                        }

                        if (this.data is UserData.Wep)
                        {
                            // If this entry has no weapon data, the null check makes the match
                            // fail. A weapon entry never falls back to the id comparison.
                            if (this.wepData?.UniqueId == info.wepData.UniqueId && this.wepData != null)
                            {
                                return true;
                            }
                        }
                        else if (this.data is UserData.Equip)
                        {
                            if (this.equipData?.UniqueId == info.equipData.UniqueId && this.equipData != null)
                            {
                                return true;
                            }
                        }
                        else if (this.data == null && this.id == info.id && this.UniId == info.UniId)
                        {
                            return true;
                        }

                        return false;
                    }

                    public bool isLvMax()
                    {
                        if (data == null)
                        {
                            // Entries without data are remodel materials and never count as max
                            // level.
                            return false; // 改修素材
                        }

                        return data.LvData.Lv >= data.LvData.MaxLv;
                    }

                    public bool isQualityMax()
                    {
                        if (data is UserData.Wep)
                        {
                            // When wepData is null the quality is null, so the lifted >=
                            // comparison yields false. With quality 5 and qualityMax 5 it yields
                            // true.
                            var quality = this.wepData?.LvData.Quality;

                            return quality >= DefinesTableAccessor.InstanceOrNull.qualityMax;
                        }
                        else if (data is UserData.Equip)
                        {
                            var quality = this.equipData?.LvData.Quality;

                            return quality >= DefinesTableAccessor.InstanceOrNull.qualityMax;
                        }

                        // Entries that are neither weapons nor equipment never count as max
                        // quality.
                        return false;
                    }
                }
            }
        }
    }
}
