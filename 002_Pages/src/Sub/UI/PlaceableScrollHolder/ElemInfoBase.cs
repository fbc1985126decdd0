/*
 * Base for per-item data; isSelected drives each element's selection frame.
 */
namespace Sub.UI.PlaceableScrollHolder
{
	public abstract class ElemInfoBase
	{

		/***********************************************************/
		public bool isSelected;
	}


}
