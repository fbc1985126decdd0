/*
 * A material row of a facility level: setup writes the name and the needed and owned amounts, and
 * works out IsEnough.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.BldDetailWin {
using UnityEngine;

/// <summary>
/// One material a facility level needs: its icon, the amount needed and the amount owned.
/// </summary>
public sealed class Need : MonoBehaviourEx {
	[SerializeField] private UI.UITextEx name_ = null;
	[SerializeField] private UI.NumericText.Root need_ = null;
	[SerializeField] private UI.NumericText.Root own_ = null;
	[SerializeField] private Color enoughColor_ = Color.black;
	[SerializeField] private Color shortColor_ = Color.red;
	[SerializeField] private UI.UITextEx ownLbl_ = null;

	public bool IsEnough { get; private set; }

	public void setup(uint resourceId, long amount, long own) {
		// Enough means the owned amount covers the need: need 5 with own 5 gives true, while own 4
		// gives false and, when ownLbl_ is set, colours it shortColor_.
		IsEnough = amount <= own;
		name_.text = Configs.getMessageStr(Singleton<Festa_ResourceTableAccessor>.Instance.getName(resourceId));
		need_.setValue(amount);
		own_.setValue(own);
		if (ownLbl_ != null) ownLbl_.color = IsEnough ? enoughColor_ : shortColor_;
	}
}
}
