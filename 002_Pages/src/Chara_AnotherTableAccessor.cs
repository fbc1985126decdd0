/*
 * Binds two generated table accessor bases to their table names, chara_another and chara_base; the
 * latter also offers static singleton shortcuts.
 */
using MsgPackTable;
using ParameterTable;

/// <summary>
/// Chara_Anotherテーブルアクセサー.
/// </summary>
public class Chara_AnotherTableAccessor : Chara_AnotherTableAccessorBase
{
	public Chara_AnotherTableAccessor() : base("chara_another") {}
}

/// <summary>
/// Chara_Baseテーブルアクセサー.
/// </summary>
public class Chara_BaseTableAccessor : Chara_BaseTableAccessorBase
{
	public static Chara_BaseTableAccessor Instance { get { return Singleton<Chara_BaseTableAccessor>.Instance; } }
	public static Chara_BaseTableAccessor InstanceOrNull { get { return Singleton<Chara_BaseTableAccessor>.InstanceOrNull; } }
	public static void create() { Singleton<Chara_BaseTableAccessor>.create(); }
	/// <summary>
	/// CatalogTableAccessor.Line reads character names and descriptions through this type's
	/// singleton.
	/// </summary>
	public Chara_BaseTableAccessor() : base("chara_base") {}
}
