/*
 * Keeps one copy of a material for each pair of material and shader, named from both so that later
 * calls with the same pair get it back. getOrNewCachedMaterial builds that name, looks up its
 * string hash, and clones the material under the new shader when no live copy exists. Dispose
 * destroys every cached copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;


/// <summary>
/// マテリアルをキャッシュしたり、複製したりする汎用クラス
/// </summary>
public sealed class CachedSharedMaterials : IDisposable
{
	// 共有マテリアルを使用する
	public static bool cachedSharedMaterials_g = ( Battle.Instance.Defines.isSetSharedMaterials == 1 );

	// _ShaMatCache_デフォルトシェーダ正規表現
	static Regex regex_g = new Regex( "_ShaMatCache_.*$" );

	// 共有マテリアル格納用
	private Dictionary<int, Material> sharedMateriasDict_ = new Dictionary<int, Material>();


	//=======================================================================
	public void Dispose()
	{
		foreach ( var item in sharedMateriasDict_ ) {
			var mat = item.Value;
			GameObject.Destroy( mat );
		}

		sharedMateriasDict_.Clear();
	}


	//=======================================================================
	public Material getOrNewCachedMaterial( Shader shader, Material material )
	{
		var createNew   = false;

		var defShaName  = shader.name;						// シェーダ名
		var origMatName = material.name;					// オリジナルマテリアル名
		var ShaMatCStr  = "_ShaMatCache_";					// 認識用文字列
		var defShaMatCache = ShaMatCStr + defShaName;		// 付与すべき文字列

		// ShaMatCacheがすでに入っていたら入れ替える
		string newMatName;

		// E.g. "Rock (Instance)" with shader "Unlit" becomes "Rock_ShaMatCache_Unlit"; passing
		// that copy with shader "Lit" replaces the suffix, giving "Rock_ShaMatCache_Lit", so
		// suffixes never stack.
		if ( origMatName.Contains( ShaMatCStr ) == true ) {
			newMatName = regex_g.Replace( origMatName, defShaMatCache );
		} else {
			newMatName = origMatName.Replace( " (Instance)", string.Empty ) + defShaMatCache;
		}

		var key = newMatName.GetHashCode();
		Material newMat;

		if ( sharedMateriasDict_.TryGetValue( key, out newMat ) == false ) {
			createNew = true;

		} else if ( newMat == null )  {
			// A cached material that was destroyed compares equal to null in Unity, so it is
			// rebuilt under the same key.
			createNew = true;
		}

		if ( createNew == true ) {
			// 複製
			newMat = new Material( material );
			newMat.name = newMatName;
			newMat.shader = shader;

			// 新規追加
			sharedMateriasDict_[key] = newMat;
		}

		return newMat;
	}
}
