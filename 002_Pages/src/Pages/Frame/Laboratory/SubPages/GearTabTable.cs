/*
 * Maps a gear tab index to its catalog category: 0 WeaponL, 1 WeaponS, 2 EquipA, 3 EquipL.
 */
using UnityEngine;
using Common.PageLayout;

namespace Pages.Frame.Laboratory.SubPages
{
	public class GearTabTable
	{
		static CatalogTableAccessor.Category[] tbl_g = new[]
		{
			CatalogTableAccessor.Category.WeaponL,
			CatalogTableAccessor.Category.WeaponS,
			CatalogTableAccessor.Category.EquipA,
			CatalogTableAccessor.Category.EquipL,
		};

		public static CatalogTableAccessor.Category getTabType( int index )
		{
			// Out-of-range indices such as -1 or 4 log a warning and fall back to index 0, which
			// is WeaponL.
			if(index < 0 || index >= tbl_g.Length)
			{
				Diagnostics.Error.warn("範囲外です");
				index = 0;
			}
			return tbl_g[index];
		}
	}
}
