/// <summary>
/// The shine of a unit in its SP combo (trans-am) state: it holds until its stop handle is
/// disposed, as UnitShiningCtrl.play with a token does.
/// </summary>
public class UnitTransAmCtrl : UnitShiningCtrl
{
}
