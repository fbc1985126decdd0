/*
 * Holds scene references for a story UI and hands them out through read-only properties. On Awake
 * it indexes the serialized layers by a CRC32 hash of each GameObject name, and find hashes a name
 * the same way to get a layer back, so find only works after Awake has run.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Script
{
	public class LayoutComponents : MonoBehaviour
	{
		[SerializeField] private Camera camera_;
		[SerializeField] private RectTransform[] layers_;
		[SerializeField] private UnityEngine.UI.Image messageWindow_;
		[SerializeField] private UI.StoryTextPlayer message_;
		[SerializeField] private RectTransform selector_;
		[SerializeField] private UnityEngine.UI.Text selectorTitle_;
		[SerializeField] private UnityEngine.UI.Image nextIcon_;
		[SerializeField] private CommandSelector commandSelector_;

		private System.Collections.Generic.Dictionary<uint, RectTransform> layerMap_;

		private void Awake()
		{
			layerMap_ = new System.Collections.Generic.Dictionary<uint,RectTransform>();
			for(int i=0; i<layers_.Length; ++i)
			{
				var layer = layers_[i];
				// Uses the same uint.MaxValue seed as find. Two layers with the same name make Add
				// throw.
				var key = PMath.CRC32.compute(layer.gameObject.name, uint.MaxValue);
				layerMap_.Add(key,layer);
			}
		}

#region Method
		/// <summary>
		/// Returns null for an unknown name.
		/// </summary>
		public RectTransform find(string name)
		{
			RectTransform layer = null;
			uint key = PMath.CRC32.compute(name, uint.MaxValue);
			if(layerMap_.TryGetValue(key,out layer))
			{
				return layer;
			}
			return null;
		}

#endregion

#region Accessor
		public UI.StoryTextPlayer Message { get { return message_; } }
		/// <summary>
		/// Returns the Image's GameObject rather than the Image itself.
		/// </summary>
		public GameObject MessageWindow { get { return messageWindow_.gameObject; } }
		public UnityEngine.UI.Image NextIcon { get { return nextIcon_; } }
		public Camera CurrentCamera { get { return camera_; } }
		public RectTransform Selector { get { return selector_; } }
		public UnityEngine.UI.Text SelectorTitle { get { return selectorTitle_; } }
		public CommandSelector CommandSelector { get { return commandSelector_; } }
#endregion
	}
}
