using TexClusterForImage;
using UnityEngine;

namespace Common.CatalogIcon
{
	/// <summary>
	/// プレハブに置いて使う CatalogIcon。setup で自身の下にアイコン (Body) を作り、毎フレーム自動で更新する。
	/// </summary>
	[AddComponentMenu("Common/CatalogIcon/AutoHandler")]
	public partial class AutoHandler : MonoBehaviourEx
	{
		public Root Body { get; private set; }
		public bool IsInitialized { get { return Body != null; } }

		public void setup(ManagerRoot texMngr)
		{
			if (Body == null)
			{
				Body = Root.create(texMngr, rectTransform);
			}
			else
			{
				Body.Image.setup(texMngr);
			}
		}

		public void load(uint catId)
		{
			Body.load(catId);
		}

		public void load(uint catId, long amount)
		{
			Body.load(catId, amount);
		}

		public void load(string spriteName, string abName)
		{
			Body.load(spriteName, abName);
		}

		public void release()
		{
			if (Body != null) Body.release();
		}

		public void forceRelease()
		{
			if (Body != null) Body.forceRelease();
		}

		void Update()
		{
			if (Body != null) Body.update(Time.deltaTime);
		}
	}
}
