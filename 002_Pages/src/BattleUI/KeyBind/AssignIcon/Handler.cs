/*
 * Placed on a UI element, it instantiates the Body prefab as a child at Start and configures it.
 * Static mode shows the fixed key and pad codes, while Battle and Edit show the binding of
 * buttonType_, and only Battle passes isEffective true so the icon fades. If the AssignIcon
 * Manager is disabled, the object deactivates itself. sizeAdjust counters the parent's scale so
 * the icon keeps its unscaled look.
 */
namespace BattleUI.KeyBind.AssignIcon
{
	using UnityEngine;
	using InputSystem;

	/// <summary>
	/// アサイン情報アイコンのハンドラ
	/// </summary>
	[AddComponentMenu("BattleUI/KeyBind/AssignIcon")]
	public class Handler : MonoBehaviourEx
	{
		#region

		Body body_	= null;

		#endregion

		#region Inspector

		/// <summary>
		/// 動作モード
		/// </summary>
		private enum Mode
		{
			Battle,
			Edit,
			Static,
		}

		[SerializeField, HideInInspector]
		private Body			prefab_;
		[SerializeField]
		private BattleInput.ButtonType	buttonType_;
		[SerializeField]
		private Mode			mode_;

		[SerializeField]
		private KeyCode			staticKeyCode_;
		[SerializeField]
		private GameInput.PeripheralCode	staticIDPCode_;

		#endregion Inspector

		private bool	lastRefresh_	= false;

		/// <summary>
		/// Start.
		/// </summary>
		private void Start()
		{
			// 無効を考慮してStart
			if( ! ServiceLocator<BattleUI.KeyBind.AssignIcon.Manager>.Instance.IsEnable )
			{
				gameObject.SetActive( false );
				return;
			}

			if( prefab_ == null )
			{
				Diagnostics.Error.warn( "prefab_ is null" );
				return;
			}

			// 親にあわせてスケールを調整する
			sizeAdjust();

			// 実体を生成して状態を更新する
			body_	= Object.Instantiate( prefab_, rectTransform, false );
			if( mode_ == Mode.Static )
			{
				body_.refresh( staticKeyCode_, staticIDPCode_, true );
			}
			else
			{
				body_.refresh( buttonType_, ( Mode.Battle == mode_ )
					? true : false );
			}
		}

		private void Update()
		{
			var manager	= ServiceLocator<BattleUI.KeyBind.AssignIcon.Manager>.Instance;

			// スケール調整
			if( mode_ == Mode.Edit || lastRefresh_ != manager.IsRefresh )
			{
				sizeAdjust();
			}
		}

		/// <summary>
		/// 親にあわせてスケールを調整する
		/// </summary>
		private void sizeAdjust()
		{
			RectTransform	parent		= transform.parent.GetComponent<RectTransform>();
			Vector3			localScale	= rectTransform.localScale;
			Vector3			parentScale	= parent.localScale;
			// Inverse scale cancels the parent's scale; a parent at scale 2 gives 0.5 here, and
			// its sizeDelta width of 100 gives 100 * 2 - 100 = 100 extra width.
			rectTransform.localScale	= new Vector3( 1.0f / parentScale.x, 1.0f / parentScale.y, 1.0f / parentScale.z );
			rectTransform.sizeDelta		= new Vector2
			(
				( parent.localScale.x > 1.0f ) ? ( ( parent.sizeDelta.x * parent.localScale.x ) - parent.sizeDelta.x ) : 0.0f,
				( parent.localScale.y > 1.0f ) ? ( ( parent.sizeDelta.y * parent.localScale.y ) - parent.sizeDelta.y ) : 0.0f
			);
		}
	}
}
