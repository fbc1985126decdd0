using UnityEngine;

namespace CoreDraft.UnityEngineExt
{
	public static class GameObjectExt
	{
		/// <summary>
		/// The component T of self, added first when self has none.
		/// </summary>
		public static T getOrAddComponent<T>(this GameObject self) where T : Component
		{
			T comp = self.GetComponent<T>();
			if (comp == null)
			{
				comp = self.AddComponent<T>();
			}
			return comp;
		}

		public static T getOrAddComponent_almetix<T>(this GameObject self) where T : Component
		{
			return getOrAddComponent<T>(self);
		}

		/// <summary>
		/// The first component of self that implements the interface T, or null.
		/// </summary>
		public static T getComponentForInterface_almetix<T>(this GameObject self) where T : class
		{
			foreach (var comp in self.GetComponents<Component>())
			{
				T found = comp as T;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
