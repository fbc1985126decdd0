/*
 * Extension methods that convert InputDir values. justToNormal maps each Just direction back to
 * its plain direction, which reverses AttackDefine.inputDirToJustInputDir for its five values, and
 * it leaves other values unchanged. toDir and tryGetDir turn a direction into a unit Vector3.
 */
using UnityEngine;

namespace Btl {

	using InputDir = AttackDefine.InputDir;


	/// <summary>
	/// InputDir用のヘルパー
	/// なんか分けた方がいい気がするので格納してみる
	/// </summary>
	public static class AttackDefineInputDirHelper {

		public static InputDir justToNormal( this InputDir self) {
			switch (self) {
			case InputDir.JustNone:
				return InputDir.None;
			case InputDir.JustUp:
				return InputDir.Up;
			case InputDir.JustDown:
				return InputDir.Down;
			case InputDir.JustLeft:
				return InputDir.Left;
			case InputDir.JustRight:
				return InputDir.Right;
			}
			return self;
		}

		// AttackDefineにUnityEngineの参照を持たせたくないので
		// 変換用にヘルパー作る。
		public static Vector3 toDir( this InputDir self) {
			var justless = self.justToNormal();
			// Just variants give the same vector as their plain direction. None, Counter, Cancel
			// and Auto give Vector3.zero.
			switch (justless) {
			case InputDir.Left:
				return Vector3.left;
			case InputDir.Right:
				return Vector3.right;
			case InputDir.Up:
				return Vector3.up;
			case InputDir.Down:
				return Vector3.down;
			}
			return Vector3.zero;
		}

		// 方向に変換できない場合はfalse
		public static bool tryGetDir(this InputDir self, out Vector3 dir) {
			dir = self.toDir ();
			// Returns false exactly when toDir gives zero, for example for Counter or JustNone.
			return dir != Vector3.zero;
		}


	}
}
