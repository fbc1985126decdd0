/*
 * A single shared instance with a private constructor, created on the first Get call and returned
 * by every later call.
 */
using System.Text;
using UnityEngine;

namespace Sub
{
	public sealed class EditorStringBuilder
	{
		//--------------------
		// instance変数

		static EditorStringBuilder instance_g_;


		//--------------------
		// コンストラクタ

		EditorStringBuilder()
		{
		}


		//--------------------
		// メソッド

		// singleton
		public static EditorStringBuilder Get()
		{
			return instance_g_ ?? ( instance_g_ = new EditorStringBuilder() );
		}

		// -----------------------
		// StringBuilder

		public void Append( string text )
		{
		}

		// -----------------------
		// formatに置き換えます

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
