/// <summary>
/// 所持上限をどこまで広げられるか（list_capacity テーブル、user/get_property の capacities と同じ名前の行）.
/// </summary>
public sealed partial class UserStatus
{
	public long MaxTotalArmamentLimit
	{
		get { return (long)Singleton<List_CapacityTableAccessor>.Instance.getMax("armament"); }
	}
}
