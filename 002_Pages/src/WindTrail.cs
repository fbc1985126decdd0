/// <summary>
/// The streak behind a fast-moving unit, played by WindTrailDischarger.
/// </summary>
public class WindTrail
{
	/// <summary>Stop handle for a playing trail; the same handle as the shine's.</summary>
	public class StopDisposable : UnitShiningCtrl.StopDisposable
	{
		public StopDisposable( bool isDisposed ) : base( isDisposed ) { }
	}
}
