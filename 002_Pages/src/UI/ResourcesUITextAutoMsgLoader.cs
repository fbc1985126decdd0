/// <summary> ResourcesSimpleWindowで使用するUIText </summary>

using UnityEngine;
using UnityEngine.UI;
using UI;

namespace UI
{
	/// <summary> ResourcesSimpleWindowで使用するUIText </summary>
	[RequireComponent(typeof(Text))]
	public class ResourcesUITextAutoMsgLoader : MonoBehaviour
	{
		/// <summary> Messageのキー </summary>
		[SerializeField]
		private string messageId_ = string.Empty;
		public string MessageId
		{
			get{return this.messageId_;}
			set{this.messageId_ = value;}
		}
		private Text text_;
		private bool isInitialized_;

		private void Start()
		{
			// The text is looked up once at Start. Changing MessageId later does not update the
			// text.
			if(this.isInitialized_){return;}
			var table = Singleton<PregameMessageTableAccessor>.Instance;
			if(!string.IsNullOrEmpty(this.messageId_))
			{
				// An empty id leaves the Text component's existing content.
				this.text_.text = table.getMessage(this.messageId_);
			}
			this.isInitialized_ = true;
		}

		private void Awake()
		{
			// The Text is cached in Awake so that it is ready before Start reads it.
			this.text_ = this.GetComponent<Text>();
		}
	}
}
