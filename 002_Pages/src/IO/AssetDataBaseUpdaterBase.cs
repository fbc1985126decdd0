using System.Collections.Generic;

namespace IO
{
	/// <summary>
	/// Names the manifests that update an AssetDataBase: the internal one, the external one and single files.
	/// </summary>
	public abstract class AssetDataBaseUpdaterBase
	{
		protected virtual AssetDataBase.UpdateParam getInternalParameter()
		{
			return null;
		}

		protected virtual AssetDataBase.UpdateParam getExternalParameterList()
		{
			return null;
		}

		protected virtual List<AssetDataBase.UpdateParam> getUpdateParameterList()
		{
			return new List<AssetDataBase.UpdateParam>();
		}
	}
}
