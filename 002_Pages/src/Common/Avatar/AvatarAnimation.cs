/*
 * Replaces the animation clips an Animator plays by giving it a new AnimatorOverrideController
 * built from a base controller, then swapping clips by the names of the base clips. Setup runs
 * first, in either the sync or the async form. It copies the controller's override pairs into
 * clipOverrides_, fills a shared name-to-index table, applies the supplied clips, and then
 * prepares source and destination pair lists for two alternate states from the fixed name maps.
 * applyAlterAnimation pushes one destination list onto the controller and records which one it
 * used. revertAlterAnimation pushes the matching source list back and clears that record. release
 * hands held clips back to the asset cache and destroys the controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UniRx;
using Anim;

namespace Common.Avatar
{
	public sealed class AvatarAnimation
	{
		/// <summary>
		/// None (-1) means no alternate state is active; the other two values pick which prepared
		/// list applyAlterAnimation and revertAlterAnimation use.
		/// </summary>
		public enum AlterType
		{
			None = -1
			, SpComboMelee = 0
			, SpComboShot
		}
		#region AnimationClip to-index of AnimatorOverrideController.
		/// <summary>
		/// Maps the hash of each original clip name to that clip's position in the override list,
		/// so other methods can reach a pair by name without a linear search. It is reached only
		/// through Singleton, so every AvatarAnimation shares one table.
		/// </summary>
		private sealed class AnimationClipClipToIndexCache
		{
			#region Variable.
			private Dictionary<int, int> clipNameToIndex_;
			#endregion

			public AnimationClipClipToIndexCache() { }

			#region To index.
			public void setup( List<KeyValuePair<AnimationClip, AnimationClip>> list )
			{
				// Only the first call fills the table; later calls return here, so indices keep
				// the order of the first override list passed in.
				if ( clipNameToIndex_ != null )
				{
					return;
				}
				clipNameToIndex_ = new Dictionary<int, int>( list.Capacity );
				for ( var i = 0; i < list.Count; ++i )
				{
					var kvp = list[ i ];
					// The key is the name's hash, not the string, and a later pair whose key name
					// hashes the same overwrites the earlier index.
					clipNameToIndex_[ kvp.Key.name.GetHashCode() ] = i;
				}
			}
			/// <summary>
			/// Returns -1 for a null or empty name or an unknown one, and every caller skips on a
			/// negative result. setup must have run first so the dictionary exists.
			/// </summary>
			public int getIndex( string name )
			{
				if ( string.IsNullOrEmpty( name ) )
				{
					return -1;
				}
				int result;
				if ( !clipNameToIndex_.TryGetValue( name.GetHashCode(), out result ) )
				{
					return -1;
				}
				return result;
			}
			#endregion
		}
		#endregion

		#region AnimationClipOverrides.
		/// <summary>
		/// Holds (original clip, replacement clip) pairs in the form GetOverrides and
		/// ApplyOverrides use; Value is null where nothing replaces the original.
		/// </summary>
		private sealed class AnimationClipOverrides : List<KeyValuePair<AnimationClip, AnimationClip>>
		{
			/// <summary>
			/// スレッドセーフ化.
			/// </summary>
			public readonly object SyncRoot = new object();
			public AnimationClipOverrides( int capacity ) : base( capacity )
			{
			}

			#region Property.
			/// <summary>
			/// Searches linearly by original clip name; the getter yields null when no key matches,
			/// because Find returns a default pair. An int argument picks the List indexer instead.
			/// </summary>
			public AnimationClip this[ string name ]
			{
				get
				{
					return Find( ( x ) => !string.IsNullOrEmpty( x.Key?.name ) && x.Key.name.Equals( name ) ).Value;
				}
				set
				{
					setNewClip( name, value );
				}
			}
			#endregion

			#region Method.
			/// <summary>
			/// 差し替え要クリップの更新.
			/// </summary>
			/// <param name="name">Name.</param>
			/// <param name="newClip">New clip.</param>
			public KeyValuePair<AnimationClip, AnimationClip>? setNewClip( string name, AnimationClip newClip )
			{
				KeyValuePair<AnimationClip, AnimationClip>? result = null;
				// Only the first pair whose key name matches is replaced; the key clip stays and
				// only Value changes. The result is null when nothing matched.
				var index = FindIndex( ( x ) => !string.IsNullOrEmpty( x.Key?.name ) && x.Key.name.Equals( name ) );
				if ( index != -1 )
				{
					var newKvp = new KeyValuePair<AnimationClip, AnimationClip>( base[ index ].Key, newClip );
					base[ index ] = newKvp;
					result = newKvp;
				}
				return result;
			}
			/// <summary>
			/// Under SyncRoot, each pair that has a replacement gives its name back to the cache
			/// and gets a null Value. The keys stay, so the list still lines up with the
			/// controller. A null cache does nothing.
			/// </summary>
			public void release( AvatarAssetsCache cache )
			{
				if ( cache == null )
				{
					return;
				}
				lock ( SyncRoot )
				{
					for ( var i = 0; i < Count; ++i )
					{
						var kvp = base[ i ];
						if ( kvp.Value == null )
						{
							continue;
						}
						cache.release( kvp.Value.name );
						base[ i ] = new KeyValuePair<AnimationClip, AnimationClip>( kvp.Key, null );
					}
				}
			}
			#endregion
		}
		#endregion

		#region Variable.
		/// <summary>
		/// clipOverrides_ mirrors every pair of the current controller. Each Src/Dst couple holds
		/// the pairs that restore or swap in one alternate state.
		/// </summary>
		AnimationClipOverrides
			clipOverrides_,
			spComboMeleeSrc_, spComboMeleeDst_,
			spComboShotSrc_, spComboShotDst_;
		Animator targetAnim_;
		AnimatorOverrideController overrideAnimCtrl_;
		/// <summary>
		/// Records which destination list was last applied, so revertAlterAnimation knows which
		/// source list to push back.
		/// </summary>
		AlterType current_ = AlterType.None;

		/// <summary>
		/// Maps an original clip name to the original clip name whose current replacement should
		/// play in its place. Both names are looked up in the index table, so both must be original
		/// clips of the controller. The anim_a0x_leg keys also appear in the shot map, with
		/// different targets.
		/// </summary>
		static readonly Dictionary<string, string> spComboMeleeTarget_g = new Dictionary<string, string> {
			{ "anim_a01_leg", "anim_x01_leg" }
			, { "anim_a02_leg", "anim_x02_leg" }
			, { "anim_a03_leg", "anim_x03_leg" }
			, { "anim_a04_leg", "anim_x04_leg" }
			, { "anim_a05_leg", "anim_x05_leg" }
		};
		static readonly Dictionary<string, string> spComboShotTarget_g = new Dictionary<string, string> {
			{ "anim_a01_arm", "anim_y01_arm" }
			, { "anim_a02_arm", "anim_y02_arm" }
			, { "anim_a03_arm", "anim_y03_arm" }
			, { "anim_a04_arm", "anim_y04_arm" }
			, { "anim_a05_arm", "anim_y05_arm" }
			, { "anim_b01_arm", "anim_y06_arm" }
			, { "anim_b02_arm", "anim_y07_arm" }
			, { "anim_b03_arm", "anim_y08_arm" }
			, { "anim_b04_arm", "anim_y09_arm" }
			, { "anim_b05_arm", "anim_y10_arm" }
			, { "anim_b06_arm", "anim_y11_arm" }
			, { "anim_b07_arm", "anim_y12_arm" }
			, { "anim_b08_arm", "anim_y13_arm" }
			, { "anim_b09_arm", "anim_y14_arm" }
			, { "anim_b10_arm", "anim_y15_arm" }
			, { "anim_b11_arm", "anim_y16_arm" }
			, { "anim_b13_arm", "anim_y18_arm" }
			, { "anim_b14_arm", "anim_y19_arm" }
			, { "anim_b15_arm", "anim_y20_arm" }
			, { "anim_b16_arm", "anim_y21_arm" }
			, { "anim_b18_arm", "anim_y23_arm" }
			, { "anim_b19_arm", "anim_y24_arm" }
			, { "anim_b20_arm", "anim_y25_arm" }
			, { "anim_b21_arm", "anim_y26_arm" }
			, { "anim_b22_arm", "anim_y27_arm" }
			, { "anim_b12_arm", "anim_y28_arm" }
			, { "anim_b38_arm", "anim_y29_arm" }
			, { "anim_b39_arm", "anim_y30_arm" }

			, { "anim_a01_chr", "anim_y01_chr" }
			, { "anim_a02_chr", "anim_y02_chr" }
			, { "anim_a03_chr", "anim_y03_chr" }
			, { "anim_a04_chr", "anim_y04_chr" }
			, { "anim_a05_chr", "anim_y05_chr" }
			, { "anim_b01_chr", "anim_y06_chr" }
			, { "anim_b02_chr", "anim_y07_chr" }
			, { "anim_b03_chr", "anim_y08_chr" }
			, { "anim_b04_chr", "anim_y09_chr" }
			, { "anim_b05_chr", "anim_y10_chr" }
			, { "anim_b06_chr", "anim_y11_chr" }
			, { "anim_b07_chr", "anim_y12_chr" }
			, { "anim_b08_chr", "anim_y13_chr" }
			, { "anim_b09_chr", "anim_y14_chr" }
			, { "anim_b10_chr", "anim_y15_chr" }
			, { "anim_b11_chr", "anim_y16_chr" }
			, { "anim_b13_chr", "anim_y18_chr" }
			, { "anim_b14_chr", "anim_y19_chr" }
			, { "anim_b15_chr", "anim_y20_chr" }
			, { "anim_b16_chr", "anim_y21_chr" }
			, { "anim_b18_chr", "anim_y23_chr" }
			, { "anim_b19_chr", "anim_y24_chr" }
			, { "anim_b20_chr", "anim_y25_chr" }
			, { "anim_b21_chr", "anim_y26_chr" }
			, { "anim_b22_chr", "anim_y27_chr" }
			, { "anim_b12_chr", "anim_y28_chr" }
			, { "anim_b38_chr", "anim_y29_chr" }
			, { "anim_b39_chr", "anim_y30_chr" }

			, { "anim_a01_leg", "anim_y01_leg" }
			, { "anim_a02_leg", "anim_y02_leg" }
			, { "anim_a03_leg", "anim_y03_leg" }
			, { "anim_a04_leg", "anim_y04_leg" }
			, { "anim_a05_leg", "anim_y05_leg" }
			, { "anim_b01_leg", "anim_y06_leg" }
			, { "anim_b02_leg", "anim_y07_leg" }
			, { "anim_b03_leg", "anim_y08_leg" }
			, { "anim_b04_leg", "anim_y09_leg" }
			, { "anim_b05_leg", "anim_y10_leg" }
			, { "anim_b06_leg", "anim_y11_leg" }
			, { "anim_b07_leg", "anim_y12_leg" }
			, { "anim_b08_leg", "anim_y13_leg" }
			, { "anim_b09_leg", "anim_y14_leg" }
			, { "anim_b10_leg", "anim_y15_leg" }
			, { "anim_b11_leg", "anim_y16_leg" }
			, { "anim_b13_leg", "anim_y18_leg" }
			, { "anim_b14_leg", "anim_y19_leg" }
			, { "anim_b15_leg", "anim_y20_leg" }
			, { "anim_b16_leg", "anim_y21_leg" }
			, { "anim_b18_leg", "anim_y23_leg" }
			, { "anim_b19_leg", "anim_y24_leg" }
			, { "anim_b20_leg", "anim_y25_leg" }
			, { "anim_b21_leg", "anim_y26_leg" }
			, { "anim_b22_leg", "anim_y27_leg" }
			, { "anim_b12_leg", "anim_y28_leg" }
			, { "anim_b38_leg", "anim_y29_leg" }
			, { "anim_b39_leg", "anim_y30_leg" }
		};
		#endregion

		#region Method.
		#region setup.
		/// <summary>
		/// AnimatorをOverride化します。AnimatorOverrideControllerを割り当てます。
		/// AnimatorControllerがStateMachineBehaviourを保持していても動作します。
		/// </summary>
		/// <param name="anim">Anim.</param>
		/// <param name="orgAnimCtrl">Org animateor.</param>
		/// <param name="clips">Clips.</param>
		/// <param name="cache"> Cache.</param>
		public IObservable<Unit> setupOverrideAsync(
			 Animator anim
			, RuntimeAnimatorController orgAnimCtrl
			, Dictionary<string, AnimationClip> clips
			, AvatarAssetsCache cache
		)
		{
			// With any argument null, callers get the ReturnUnit sequence and nothing on the
			// animator changes.
			if ( anim == null || orgAnimCtrl == null || clips == null || cache == null )
			{
				return Observable.ReturnUnit();
			}

			anim.stop();	// 再生状態を解除.
			targetAnim_ = anim;
			// 前回状態を無効化.
			if ( clipOverrides_ != null )
			{
				// The previous pairs must give their clips back before clipOverrides_ is
				// reassigned below, or those cache entries would stay held.
				clipOverrides_.release( cache );
			}
			// 既存AnimatorOverrideControllerを破棄.
			var oldOverrideAnimCtrl = anim.runtimeAnimatorController as AnimatorOverrideController;
			// Only an override controller left on the animator is destroyed; a plain
			// RuntimeAnimatorController there is just replaced.
			if ( oldOverrideAnimCtrl != null )
			{
				UnityEngine.Object.Destroy( oldOverrideAnimCtrl );
				oldOverrideAnimCtrl = null;
			}
			// AnimatorOverrideControllerを割り当て.
			overrideAnimCtrl_ = new AnimatorOverrideController( orgAnimCtrl );
			overrideAnimCtrl_.name = orgAnimCtrl.name;
			anim.runtimeAnimatorController = overrideAnimCtrl_;
			// AnimationCullingMode.CullUpdateTransforms時に除去されるボーンへの参照を無効化.
			anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

			// 現在の状態を保存.
			clipOverrides_ = new AnimationClipOverrides( overrideAnimCtrl_.overridesCount );
			// GetOverrides fills the list with one pair per original clip, sized by
			// overridesCount; with no replacements yet, every Value is null.
			overrideAnimCtrl_.GetOverrides( clipOverrides_ );
			Singleton<AnimationClipClipToIndexCache>.Instance.setup( clipOverrides_ );
			// 変更して更新.
			return Observable.Create<Unit>( (obs) => {
				// Do runs only when the coroutine calls OnNext, after the clips are in
				// clipOverrides_. The alternate lists read those updated Values, so they must be
				// built afterwards.
				return Observable.FromMicroCoroutine( ( obs2, cancel ) => _setOverrideAnimationAsync( clips, obs2, cancel ) )
					.Do(_ => {
						setupSpecificAnimation( spComboMeleeTarget_g, out spComboMeleeSrc_, out spComboMeleeDst_ );
						setupSpecificAnimation( spComboShotTarget_g, out spComboShotSrc_, out spComboShotDst_ );
					})
					.Subscribe( obs );
			} );
		}
		/// <summary>
		/// Same steps as setupOverrideAsync, but the clips are written and applied on the calling
		/// thread before the alternate lists are built.
		/// </summary>
		public void setupOverride(
			Animator anim
			, RuntimeAnimatorController orgAnimCtrl
			, Dictionary<string, AnimationClip> clips
			, AvatarAssetsCache cache 
		)
		{
			if ( anim == null || orgAnimCtrl == null || clips == null || cache == null )
			{
				return;
			}
			anim.stop();	// 再生状態を解除.
			targetAnim_ = anim;
			// 前回状態を無効化.
			if ( clipOverrides_ != null )
			{
				clipOverrides_.release( cache );
			}
			// 既存AnimatorOverrideControllerを破棄.
			var oldOverrideAnimCtrl = anim.runtimeAnimatorController as AnimatorOverrideController;
			if ( oldOverrideAnimCtrl != null )
			{
				UnityEngine.Object.Destroy( oldOverrideAnimCtrl );
				oldOverrideAnimCtrl = null;
			}
			// AnimatorOverrideControllerを割り当て.
			overrideAnimCtrl_ = new AnimatorOverrideController( orgAnimCtrl );
			overrideAnimCtrl_.name = orgAnimCtrl.name;
			anim.runtimeAnimatorController = overrideAnimCtrl_;
			// AnimationCullingMode.CullUpdateTransforms時に除去されるボーンへの参照を無効化.
			anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

			// 現在の状態を保存.
			clipOverrides_ = new AnimationClipOverrides( overrideAnimCtrl_.overridesCount );
			overrideAnimCtrl_.GetOverrides( clipOverrides_ );
			Singleton<AnimationClipClipToIndexCache>.Instance.setup( clipOverrides_ );
			// 変更して更新.
			setOverrideAnimation( clips );
			setupSpecificAnimation( spComboMeleeTarget_g, out spComboMeleeSrc_, out spComboMeleeDst_ );
			setupSpecificAnimation( spComboShotTarget_g, out spComboShotSrc_, out spComboShotDst_ );
		}
		#endregion

		/// <summary>
		/// Adds clips on top of the current controller without rebuilding it; the alternate lists
		/// are not rebuilt and keep the Values they had at setup.
		/// </summary>
		public void addAnimation( Dictionary<string, AnimationClip> clips )
		{
			setOverrideAnimation( clips );
		}
		/// <summary>
		/// 参照を解放.
		/// </summary>
		/// <param name="cache">Cache.</param>
		public void release( AvatarAssetsCache cache )
		{
			if ( clipOverrides_ != null )
			{
				clipOverrides_.release( cache );
			}
			if ( overrideAnimCtrl_ != null )
			{
				UnityEngine.Object.Destroy( overrideAnimCtrl_ );
				overrideAnimCtrl_ = null;
			}
		}

		/// <summary>
		/// 特殊状態に差し替えます.
		/// </summary>
		/// <param name="type">Type.</param>
		public void applyAlterAnimation( AlterType type )
		{
			// Works on whatever override controller the animator holds now. If the chosen list is
			// missing or empty, current_ keeps its value and nothing is applied.
			if ( targetAnim_ == null )
			{
				return;
			}
			var animOverrider = targetAnim_.runtimeAnimatorController as AnimatorOverrideController;
			if ( animOverrider == null )
			{
				return;
			}
			AnimationClipOverrides dest = null;
			switch ( type )
			{
			case AlterType.SpComboMelee:
				if ( spComboMeleeDst_ != null && spComboMeleeDst_.Count > 0 )
				{
					dest = spComboMeleeDst_;
					current_ = AlterType.SpComboMelee;
				}
				break;
			case AlterType.SpComboShot:
				if ( spComboShotDst_ != null && spComboShotDst_.Count > 0 )
				{
					dest = spComboShotDst_;
					current_ = AlterType.SpComboShot;
				}
				break;
			}
			if ( dest == null )
			{
				return;
			}
			// ApplyOverrides changes only the keys in dest. Example: with the shot list, the
			// anim_a01_arm state plays whatever clip was set on anim_y01_arm, and all other states
			// keep their current clips.
			animOverrider.ApplyOverrides( dest );
		}
		/// <summary>
		/// 特殊状態から通常状態に差し替えます.
		/// </summary>
		public void revertAlterAnimation()
		{
			if ( targetAnim_ == null )
			{
				return;
			}
			var animOverrider = targetAnim_.runtimeAnimatorController as AnimatorOverrideController;
			if ( animOverrider == null )
			{
				return;
			}
			AnimationClipOverrides org = null;
			// current_ goes back to None even when no source list exists, so a second revert in a
			// row does nothing.
			switch ( current_ )
			{
			case AlterType.SpComboMelee:
				if ( spComboMeleeSrc_ != null && spComboMeleeSrc_.Count > 0 )
				{
					org = spComboMeleeSrc_;
				}
				break;
			case AlterType.SpComboShot:
				if ( spComboShotSrc_ != null && spComboShotSrc_.Count > 0 )
				{
					org = spComboShotSrc_;
				}
				break;
			}
			current_ = AlterType.None;
			if ( org == null )
			{
				return;
			}
			animOverrider.ApplyOverrides( org );
		}

		/// <summary>
		/// For each map pair, the source list restores the original key to its current replacement,
		/// and the destination list points that key at the target's current replacement. Example:
		/// setup gave anim_a01_leg clip A and anim_x01_leg clip X, so the melee source gets
		/// (a01_leg, A) and the destination gets (a01_leg, X).
		/// </summary>
		private void setupSpecificAnimation(
			Dictionary<string, string> targetMap,
			out AnimationClipOverrides src,
			out AnimationClipOverrides dst
		)
		{
			// The melee map count is only the initial capacity; both lists grow as pairs are
			// added.
			var size = spComboMeleeTarget_g.Count;
			src = new AnimationClipOverrides( size );
			dst = new AnimationClipOverrides( size );

			var cache_ = Singleton<AnimationClipClipToIndexCache>.Instance;
			foreach ( var kvp in targetMap )
			{
				AnimationClip srcKey = null, srcValue = null, dstValue = null;
				var srcKeyIndex = cache_.getIndex( kvp.Key );
				var dstKeyIndex = cache_.getIndex( kvp.Value );
				// Pairs whose name is missing from the table are left out of both lists.
				if ( srcKeyIndex < 0 || dstKeyIndex < 0 )
				{
					continue;
				}
				var clip = clipOverrides_[ srcKeyIndex ];
				var clip2 = clipOverrides_[ dstKeyIndex ];
				srcKey = clip.Key;
				srcValue = clip.Value;
				dstValue = clip2.Value;
				// A target with no replacement is skipped, so an alternate state only covers
				// targets that were given a clip.
				if ( srcKey == null || dstValue == null )
				{
					continue;
				}

				// With no current replacement, the original clip is mapped to itself, which plays
				// the original again on revert.
				src.Add( new KeyValuePair<AnimationClip, AnimationClip>( srcKey, srcValue ?? srcKey ) );
				dst.Add( new KeyValuePair<AnimationClip, AnimationClip>( srcKey, dstValue ) );
			}
		}

		/// <summary>
		/// 保存アニメーションに差し替えの必要があるアニメーションを適用.
		/// </summary>
		/// <param name="clips">Clips.</param>
		private void setOverrideAnimation( Dictionary<string, AnimationClip> clips )
		{
			// Each entry's key is an original clip name. Its replacement Value is stored in
			// clipOverrides_ and collected, and names the table does not know are skipped. A null
			// clip in the dictionary clears that override.
			if ( targetAnim_ == null || clipOverrides_ == null )
			{
				return;
			}
			if ( clips == null )
			{
				return;
			}
			var cache_ = Singleton<AnimationClipClipToIndexCache>.Instance;
			var overrider = targetAnim_.runtimeAnimatorController as AnimatorOverrideController;
			var toBeApplyClips = new List<KeyValuePair<AnimationClip, AnimationClip>>( clips.Count );
			// The lock keeps these writes from interleaving with release or with the thread-pool
			// worker of the async setup, which lock the same object.
			lock ( clipOverrides_.SyncRoot )
			{
				foreach ( var newClip in clips )
				{
					var index = cache_.getIndex( newClip.Key );
					if ( index < 0 )
					{
						continue;
					}
					KeyValuePair<AnimationClip, AnimationClip>? newKvp;
					{
						var kvp = clipOverrides_[ index ];
						newKvp = new KeyValuePair<AnimationClip, AnimationClip>( kvp.Key, newClip.Value );
					}
					clipOverrides_[ index ] = newKvp.Value;
					toBeApplyClips.Add( newKvp.Value );
				}
			}

			// Only the changed pairs are applied. If the animator's controller is not an override
			// controller, the list still changes but nothing is applied.
			overrider?.ApplyOverrides(
				toBeApplyClips
			);
		}
		#endregion

		#region Private.
		/// <summary>
		/// 保存アニメーションに差し替えの必要があるアニメーションを適用.
		/// </summary>
		/// <param name="clips">Clips.</param>
		private IEnumerator _setOverrideAnimationAsync(
			Dictionary<string, AnimationClip> clips,
			IObserver<Unit> obs,
			CancellationToken cancel
		)
		{
			// The same edit as setOverrideAnimation, split so the list work runs on the thread
			// pool, while ApplyOverrides runs back in this coroutine.
			if ( targetAnim_ == null || clipOverrides_ == null )
			{
				yield break;
			}
			if ( clips == null )
			{
				yield break;
			}
			if ( cancel.IsCancellationRequested )
			{
				yield break;
			}
			// Captured in a local so the worker edits the list this call started with, even if a
			// later setup reassigns clipOverrides_.
			var clipOverrides = this.clipOverrides_;
			var yi = Observable.Start(
				() => {
					var cache_ = Singleton<AnimationClipClipToIndexCache>.Instance;
					var toBeApplyClips = new List<KeyValuePair<AnimationClip, AnimationClip>>( clips.Count );
					lock ( clipOverrides.SyncRoot )
					{
						foreach ( var newClip in clips )
						{
							var index = cache_.getIndex( newClip.Key );
							if ( index < 0 )
							{
								continue;
							}
							KeyValuePair<AnimationClip, AnimationClip>? newKvp;
							{
								var kvp = clipOverrides[ index ];
								newKvp = new KeyValuePair<AnimationClip, AnimationClip>( kvp.Key, newClip.Value );
							}
							clipOverrides[ index ] = newKvp.Value;
							toBeApplyClips.Add( newKvp.Value );
						}
					}
					return toBeApplyClips;
				}
				, Scheduler.ThreadPool
			)
			.ToYieldInstruction( false, cancel );
			// Polls once per frame until the worker finishes or is canceled.
			while ( !yi.IsDone )
			{
				yield return null;
			}
			// On cancellation the observer gets no further call.
			if ( yi.IsCanceled )
			{
				yield break;
			}
			if( yi.HasError ) {
				obs.OnError (yi.Error);
				yield break;
			}
			// If the animator is gone, the sequence completes without OnNext, so the Do in
			// setupOverrideAsync does not build the alternate lists.
			if ( targetAnim_ == null )
			{
				obs.OnCompleted();
				yield break;
			}

			var overrider = targetAnim_?.runtimeAnimatorController as AnimatorOverrideController;
			overrider?.ApplyOverrides(
				yi.Result
			);
			// This OnNext is what triggers the Do in setupOverrideAsync that builds the alternate
			// lists.
			obs.OnNext( Unit.Default );
			obs.OnCompleted ();
		}
		#endregion
	}
}
