/*
 * Runs scenario-script commands for avatars, emotions, icons, images and other objects. Most
 * commands take ScrArg values, convert them to uint ids with Util.convArgtoHash or StrId.cnv, and
 * pass them to a uint overload that finds the avatar in avatarModels_ or builds an object through
 * createObjectBase. Creating an avatar needs its handle to be in avatarModels_ already. It then
 * releases the avatar and subscribes to its create stream, keeping the subscription in
 * avatar.dispose until the stream completes. Coroutine variants wait on a local loading flag that
 * a Disposable.Create finalizer clears, while Async variants return at once. Texture loads are
 * tracked per handle in texLoadHandle_ serial disposables, and emotion pool loads are tracked in
 * emotion_.disp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Rnd = UnityEngine.Random;
using Generic = System.Collections.Generic;
using PMath;


namespace Scenario
{
	//--------------------------------------------------------------------------
	// 機能内部で呼ばれるコマンド
	//--------------------------------------------------------------------------
	public partial class ScenarioPlayer : ScenarioPlayerBase
	{
		//--------------------------------
		//--------------------------------
		private			void	addAnimStateLoading( ScrArg argHandleId )
		{
			// Hashes the script handle and discards the returned avatar, so the script path only
			// gets the side effect.
			addAnimStateLoading(Util.convArgtoHash( argHandleId ) );
		}


//----------------------------------------------------------
		protected		virtual	Character.Avatar		addAnimStateLoading( uint handleId )
		{
			// When the lookup yields null, nothing is marked and null is returned, so callers and
			// overrides must accept a null result.
			var	target = getLinkedAvatarModels( handleId );
			if( target != null )
			{
				target.addAnimStateLoading();
			}
			return target;
		}

		//--------------------------------
		//--------------------------------
		private			void	setAvatarModelMode( ScrArg argMode )
		{
			// IsDefined with a string checks member names exactly and case-sensitively, so a name
			// with different casing or a numeric string is rejected. On rejection avatarMode_
			// keeps its previous value and only a warning is issued.
			if( System.Enum.IsDefined( typeof( Common.Avatar.AliceAvatar.ModelMode ), argMode.Str ) == true )
			{
				// avatarMode_ is read by later createAvatar and createAvatarAsync calls, so the
				// mode must be set before the avatar is created to affect it.
				avatarMode_	= ( Common.Avatar.AliceAvatar.ModelMode )System.Enum.Parse( typeof( Common.Avatar.AliceAvatar.ModelMode ), argMode.Str );
			}
			else
			{
				Diagnostics.Error.warn( System.Reflection.MethodBase.GetCurrentMethod().Name + " " + argMode.Str + "はCommon.Avatar.AliceAvatar.ModelModeにパース出来ません。" );
			}
		}

		//--------------------------------
		//	
		//--------------------------------
		protected		virtual	IEnumerator		createAvatar( ScrArg argHandleId, ScrArg argCharaBaseId, ScrArg argCostumeId, ScrArg argNodeId )
		{
			uint		handleId	= Util.convArgtoHash(argHandleId);
			uint		charaBaseId	= Util.convArgtoHash(argCharaBaseId);
			uint		costumeId	= Util.convArgtoHash(argCostumeId);

			// A zero costume id falls back to the character's default costume from the Chara_Base
			// table accessor.
			if( costumeId == 0 )
			{
				costumeId	= Singleton<Chara_BaseTableAccessor>.Instance.getDefaultCostume( charaBaseId );
			}

			//コスチュームのナンバーを取得する
			int		costumeNum	= Singleton<Costume_BaseTableAccessor>.Instance.getCostumeNumber( costumeId );
			uint		nodeId	= Util.convArgtoHash(argNodeId);
			// Returns the inner coroutine itself instead of iterating it, so whoever receives this
			// enumerator must drive it. The hashed node id serves both as the parent lookup and as
			// the avatar's node id.
			return		createAvatar( handleId, charaBaseId, costumeId, nodeId );
		}


//----------------------------------------------------------
		private			IEnumerator		createAvatar( uint handleId, uint charaBaseId, uint costumeId, uint nodeId )
		{
			Character.Avatar		avatar		= null;
			// The handle must already be in avatarModels_. An entry that is already set up is
			// reported as a duplicate registration, and a missing entry is reported as a create
			// call made before the anim state was added.
			if( avatarModels_.TryGetValue( handleId, out avatar ) == true )
			{
				// 古い登録破壊
				if( avatar.IsSetuped == true )
				{
					Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " " + handleId + "は既に登録済みです。handleIdを変更するか、別のhandleIdを指定してください。" );
				}
			}
			else
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " addAvatarAnimStateが呼ばれる前にcreateAvatarが呼ばれました。addAvatarAnimStateでAnimStateを設定してください。" );
			}

			// If the node carries a ScenarioNode component, the avatar is parented under its Leaf
			// object; a node without that component is used directly.
			GameObject		parent		= findNode( nodeId );
			if( null != parent )
			{
				PageCommon.ScenarioNode		node	= parent.GetComponent<PageCommon.ScenarioNode>();
				parent	= ( null == node )? parent : node.Leaf.gameObject;
			}
			if( null == parent )
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " ノードIDは存在しません。" );
			}


			// loading is captured by the finalizer lambda below and keeps this coroutine yielding
			// one frame at a time until the composite is disposed.
			bool				loading			= true;
			// The SingleAssignmentDisposable is stored on the avatar before its inner disposable
			// is assigned. Disposing avatar.dispose at any point during the load therefore cancels
			// the create subscription; if that happens before assignment, the composite is
			// disposed as soon as it is assigned.
			SingleAssignmentDisposable	dispoise	= new SingleAssignmentDisposable();

			// 登録破壊
			avatar.release();
			// release runs before avatar.dispose is replaced, so any state from a previous
			// creation is torn down before the new load starts.
			avatar.dispose	= dispoise;

			// The composite holds the create subscription, dispoise itself and a finalizer. When
			// dispoise is disposed, either by OnCompleted or from outside through avatar.dispose,
			// the composite disposes all three and the finalizer runs. Disposing dispoise again
			// from inside is harmless because a SingleAssignmentDisposable only acts once.
			dispoise.Disposable	= new CompositeDisposable()
			{
				//--------
				avatar.create( charaBaseId, costumeId, nodeId, parent, true, 1.0f, avatarMode_, false )
					.Subscribe(
					 (Unit a)=>
					{
					}
					,(System.Exception a)=>
					{
						// Errors are reported with the exception message through
						// Diagnostics.Error.stop; disposal is triggered by completion, not by this
						// handler.
						Diagnostics.Error.stop( "アバターの生成に失敗\n" + a.Message );
					}
					,()=>
					{
						// Disposing dispoise tears down the composite it owns, which runs the
						// finalizer below.
						dispoise.Dispose();
					}
					)
				, dispoise
				, Disposable.Create(()=>
				{
					// Clearing avatar.dispose drops the reference to the finished load. Setting
					// loading to false lets the wait loop exit on its next frame, after which the
					// dynamic accessory is applied.
					avatar.dispose	= null;
					loading			= false;

					//動的アクセサリ
					avatar.setDynamicAccessory( dynamicAccessory_ );
				})
			};
			// Yielding null resumes on the next frame. The loop only ends after the finalizer has
			// cleared loading.
			while( loading == true )
			{
				yield return null;
			}
		}

		//--------------------------------
		//	
		//--------------------------------
		protected		void	createAvatarAsync( ScrArg argHandleId, ScrArg argCharaBaseId, ScrArg argCostumeId, ScrArg argNodeId )
		{
			uint		handleId	= Util.convArgtoHash(argHandleId);
			uint		charaBaseId	= Util.convArgtoHash(argCharaBaseId);
			// The costume is converted with StrId.cnv on the raw string instead of
			// Util.convArgtoHash, unlike the coroutine version above.
			uint		costumeId	= StrId.cnv( argCostumeId.Str );
			if( costumeId == 0 )
			{
				costumeId	= Singleton<Chara_BaseTableAccessor>.Instance.getDefaultCostume( charaBaseId );
			}

			//コスチュームのナンバーを取得する
			int		costumeNum	= Singleton<Costume_BaseTableAccessor>.Instance.getCostumeNumber( costumeId );
			uint		nodeId	= Util.convArgtoHash(argNodeId);

			// nodeId is passed twice, once as the parent lookup node and once as the avatar's own
			// node id.
			createAvatarAsync( handleId, charaBaseId, costumeId, nodeId, nodeId );
		}


//----------------------------------------------------------
		protected		virtual	void	createAvatarAsync( uint handleId, uint charaBaseId, uint costumeId, uint parentNodeId, uint nodeId )
		{
			Character.Avatar		avatar		= null;
			// Unlike the coroutine version, an avatar that is already set up is not reported here;
			// it is simply released and recreated.
			if( avatarModels_.TryGetValue( handleId, out avatar ) == false )
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " addAvatarAnimStateが呼ばれる前にcreateAvatarが呼ばれました。addAvatarAnimStateでAnimStateを設定してください。" );
			}

			// The parent is found by parentNodeId, while avatar.create receives nodeId. This lets
			// overrides attach the avatar under one node while giving it another id.
			GameObject		parent		= findNode( parentNodeId );
			if( null != parent )
			{
				PageCommon.ScenarioNode		node	= parent.GetComponent<PageCommon.ScenarioNode>();
				parent	= ( null == node )? parent : node.Leaf.gameObject;
			}
			if( null == parent )
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " ノードIDは存在しません。" );
			}

			SingleAssignmentDisposable	dispoise	= new SingleAssignmentDisposable();

			// 登録破壊
			avatar.release();
			avatar.dispose	= dispoise;

			// Uses the same disposal chain as createAvatar but has no loading flag. The method
			// returns at once, and the finalizer later clears avatar.dispose and applies
			// dynamicAccessory_.
			dispoise.Disposable	= new CompositeDisposable()
			{
				//--------
				avatar.create( charaBaseId, costumeId, nodeId, parent, true, 1.0f, avatarMode_, false )
					.Subscribe(
					 (Unit a)=>
					{
					}
					,(System.Exception a)=>
					{
						Diagnostics.Error.stop( "アバターの生成に失敗\n" + a.Message );
					}
					,()=>
					{
						dispoise.Dispose();
					}
					)
				, dispoise
				, Disposable.Create(()=>
				{
					avatar.dispose	= null;

					//動的アクセサリ
					avatar.setDynamicAccessory( dynamicAccessory_ );
				})
			};
		}


		//--------------------------------
		//	
		//--------------------------------
		protected		void	destroyAvatar( ScrArg argHandleId )
		{
			uint		handleId	= Util.convArgtoHash(argHandleId);
			destroyAvatar( handleId );
		}
		protected		void	destroyAvatar( uint handleId )
		{
			Character.Avatar		avatar		= null;
			// The entry is removed from avatarModels_ before destroy runs, so the handle is free
			// for reuse straight away. An unknown handle is reported instead of being ignored.
			if( avatarModels_.TryGetValue( handleId, out avatar ) == true )
			{
				avatarModels_.Remove( handleId );
				avatar.destroy();
			}
			else
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " 存在しないhandleIdのモデルを破棄しようとしました。 : " + handleId );
			}
		}

		//----------------------------------------------------------

		private			Character.Avatar		getAvatarByIdArg( ScrArg argHandleId )
		{
			Character.Avatar		avatar		= null;
			// A failed lookup reports the raw argument string and still returns the null left by
			// TryGetValue, which is why every caller below checks for null.
			if( avatarModels_.TryGetValue( Util.convArgtoHash(argHandleId), out avatar ) == false )
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " " + argHandleId .Str+ "が見つかりません。" );
			}
			return	avatar;
		}

		//--------------------------------
		//	
		//--------------------------------
		protected		void	setAvatarAmbientColor( ScrArg argHandleId, ScrArg argColorId )
		{
			// Checks each link from avatar to AvatarBuilder to AvatarProvider, and the command
			// does nothing at the first missing link.
			Character.Avatar		avatar		= getAvatarByIdArg( argHandleId );
			if( avatar == null )
			{
				return;
			}

			var				builder			= avatar.AvatarBuilder;
			if( builder == null )
			{
				return;
			}

			var				avatarProvider	= builder.AvatarProvider;
			// The (object) cast compares the reference directly and bypasses any overloaded == on
			// the provider type, so only an actual null reference stops the command.
			if( (object)avatarProvider == null )
			{
				return;
			}

			// 値の指定
			avatarProvider.setPresetAmbientColor( argColorId.Str );
		}

		//--------------------------------
		//	
		//--------------------------------
		private			void	setupAvatarNobi( ScrArg argHandleId )
		{
			Character.Avatar		avatar		= getAvatarByIdArg( argHandleId );
			if( avatar == null )
			{
				return;
			}

			var				builder			= avatar.AvatarBuilder;
			if( builder == null )
			{
				return;
			}

			var				avatarProvider	= builder.AvatarProvider;
			if( (object)avatarProvider == null )
			{
				return;
			}

			// Goes one level deeper than the ambient-colour command, down to the provider's
			// Avatar, and returns quietly if any level is missing.
			var				aliceAva		= avatarProvider.Avatar;
			if( (object)aliceAva == null )
			{
				return;
			}

			aliceAva.setupNobiParam();
		}

		//--------------------------------
		//	
		//--------------------------------
		private			void	setAvatarNobiPower( ScrArg argHandleId, ScrArg argPower )
		{
			Character.Avatar		avatar		= getAvatarByIdArg( argHandleId );
			if( avatar == null )
			{
				return;
			}

			var				builder			= avatar.AvatarBuilder;
			if( builder == null )
			{
				return;
			}

			var				avatarProvider	= builder.AvatarProvider;
			if( (object)avatarProvider == null )
			{
				return;
			}

			var				aliceAva		= avatarProvider.Avatar;
			if( (object)aliceAva == null )
			{
				return;
			}

			// argPower is read as a float and passed unchanged; no range is enforced here.
			aliceAva.setNobiPower( argPower.F);
		}

		//--------------------------------
		//	
		//--------------------------------
		private			void	beginAvatarStealthFade( ScrArg argHandleId, ScrArg dir, ScrArg timeLen )
		{
			Character.Avatar		avatar		= getAvatarByIdArg( argHandleId );
			if( avatar == null )
			{
				return;
			}

			var				builder			= avatar.AvatarBuilder;
			if( builder == null )
			{
				return;
			}

			var				avatarProvider	= builder.AvatarProvider;
			if( (object)avatarProvider == null )
			{
				return;
			}

			// dir is read as a bool and timeLen as a float, and both are passed on without
			// validation.
			avatarProvider.beginStealthFade( dir.Bool, timeLen.F );
		}

		//--------------------------------
		//	
		//--------------------------------
		private			void	stopAvatarStealthFade( ScrArg argHandleId )
		{
			// Uses the same null-tolerant chain as beginAvatarStealthFade, so stopping a missing
			// avatar does nothing after the lookup report.
			Character.Avatar		avatar		= getAvatarByIdArg( argHandleId );
			if( avatar == null )
			{
				return;
			}

			var				builder			= avatar.AvatarBuilder;
			if( builder == null )
			{
				return;
			}

			var				avatarProvider	= builder.AvatarProvider;
			if( (object)avatarProvider == null )
			{
				return;
			}

			avatarProvider.stopStealthFade();
		}
		//--------------------------------
		//	@brief	モデルの再生
		//	@param	argHandleId
		//	@param	argAnimState
		//	@return	void
		//--------------------------------
		private			void	playAvatarAnim( ScrArg argHandleId, ScrArg argAnimState )
		{
			// A transition of -1 and a normalized start of negative infinity are the values this
			// file passes when the script leaves them out; the uint overload decides what they
			// mean.
			playAvatarAnim( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argAnimState), -1.0f, float.NegativeInfinity );
		}
		// normalize指定付き (優先アニメ)
		private			void	playAvatarAnim( ScrArg argHandleId, ScrArg argAnimState, ScrArg argNormalizeT)
		{
			// Only the normalized start time is supplied, and the transition stays at -1.
			playAvatarAnim( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argAnimState), -1.0f, argNormalizeT.F );
		}


		//--------------------------------
		//	@brief	モデルの再生 (クロスフェードあり
		//	@param	argHandleId
		//	@param	argAnimState
		//	@param	argTransDuration	0.3fだと0.3秒
		//	@return	void
		//--------------------------------
		private			void	playAvatarAnimCrossFade( ScrArg argHandleId, ScrArg argAnimState, ScrArg argTransDuration)
		{
			// argTransDuration is in seconds, as stated in the header, and the normalized start
			// stays at negative infinity.
			playAvatarAnim( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argAnimState), argTransDuration.F, float.NegativeInfinity );
		}
		// normalizeT指定付き (優先アニメ)
		private			void	playAvatarAnimCrossFade( ScrArg argHandleId, ScrArg argAnimState, ScrArg argTransDuration , ScrArg argNormalizeT)
		{
			playAvatarAnim( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argAnimState), argTransDuration.F, argNormalizeT.F );
		}



		//--------------------------------
		//	@brief	モーション再生中かどうかを返す
		//	@param	argHandleId
		//--------------------------------
		private			ScrArg	isInMotionAvatarAnim( ScrArg argHandleId)
		{
			Character.Avatar		avatar		= this.getLinkedAvatarModels( Util.convArgtoHash(argHandleId) );
			// The null-conditional chain gives null if the avatar, its builder, its provider or
			// the provider's Avatar is missing. In that case the command returns 0 as a long.
			var				account			= avatar?.AvatarBuilder?.AvatarProvider?.Avatar;
			if( null == account )
			{
				return	ScrArg.ret( 0L );
			}
			// The chain is walked again for the result, and IsInMotion is wrapped by ScrArg.ret.
			// Script callers therefore see a zero value both when nothing is found and when the
			// returned flag is false or zero.
			return	ScrArg.ret(avatar.AvatarBuilder.AvatarProvider.Avatar.IsInMotion);
		}

		//--------------------------------
		//	@brief	エモーションのリクエスト登録
		//	@param	argEmotion	エモーション
		//	@return	void
		//--------------------------------
		private			void	requestAvatarEmotion( ScrArg argEmotion )
		{
			requestAvatarEmotion( Util.convArgtoHash( argEmotion ) );
		}

		protected		void	requestAvatarEmotion( uint emotion )
		{
			// Only appends the hashed id to emotion_.requestList. A duplicate id is appended
			// again, and nothing here plays or drains the list.
			emotion_.requestList.Add( emotion );
		}

		//--------------------------------
		//	@brief	エモーションモデルのロード
		//	@return	void
		//--------------------------------
		private			IEnumerator		loadAvatarEmotion()
		{
			// Without a stage there is nothing to parent the pool under, so the coroutine ends at
			// once.
			if( null == theater_.stage )
			{
				yield break;
			}

			bool			loading			= true;
			if( emotion_.disp != null )
			{
				// Disposing a load that is still running runs its finalizer, which already clears
				// emotion_.disp. The explicit null keeps the field empty until the new handle is
				// stored.
				emotion_.disp.Dispose();
				emotion_.disp	= null;
			}
			SingleAssignmentDisposable	dispoise = new SingleAssignmentDisposable();
			emotion_.disp	= dispoise;

			// Uses the same three-part composite as avatar creation. Completion disposes dispoise,
			// which runs the finalizer that clears emotion_.disp and ends the wait.
			dispoise.Disposable	= new CompositeDisposable()
			{
				emotion_.createPool( theater_.stage.gameObject.transform )
					.Subscribe(
					 (Unit a)=>
					{
					}
					,(System.Exception a)=>
					{
						Diagnostics.Error.stop( "エモーションの生成に失敗\n" + a.Message );
					}
					,()=>
					{
						dispoise.Dispose();
					}
					)
				, dispoise
				, Disposable.Create(()=>
				{
					emotion_.disp	= null;
					loading			= false;
				})
			};
			while( loading == true )
			{
				yield return null;
			}
		}

		//--------------------------------
		//	@brief	エモーションモデルのロード
		//	@return	void
		//--------------------------------
		protected		void	loadAvatarEmotionAsync()
		{
			if( null == theater_.stage )
			{
				return;
			}
			// Uses the stage transform as the pool parent; without a stage no load starts.
			loadAvatarEmotionAsync( theater_.stage.gameObject.transform );
		}
		/// <summary>
		/// This overload is for callers that supply their own parent, and it skips the stage check
		/// entirely.
		/// </summary>
		protected		void	loadAvatarEmotionAsync( Transform parent )
		{
			if( emotion_.disp != null )
			{
				emotion_.disp.Dispose();
				emotion_.disp	= null;
			}
			SingleAssignmentDisposable	dispoise = new SingleAssignmentDisposable();
			emotion_.disp	= dispoise;

			// Uses the same chain as loadAvatarEmotion without the loading flag, so this method
			// returns before the pool exists.
			dispoise.Disposable	= new CompositeDisposable()
			{
				emotion_.createPool( parent )
					.Subscribe(
					 (Unit a)=>
					{
					}
					,(System.Exception a)=>
					{
						Diagnostics.Error.stop( "エモーションの生成に失敗\n" + a.Message );
					}
					,()=>
					{
						dispoise.Dispose();
					}
					)
				, dispoise
				, Disposable.Create(()=>
				{
					emotion_.disp	= null;
				})
			};
		}

		//--------------------------------
		//	@brief	エモーションの再生
		//	@param	argHandleId
		//	@param	argEmotionId
		//	@param	argSelNum
		//	@return	void
		//--------------------------------
		protected		virtual	void	playAvatarEmotion( ScrArg argHandleId,  ScrArg argEmotionId )
		{
			// Without a selection argument, selection number 0 is passed.
			playAvatarEmotion( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argEmotionId), 0 );
		}
		protected		virtual	void	playAvatarEmotion( ScrArg argHandleId,  ScrArg argEmotionId, ScrArg argSelNum )
		{
			// argSelNum is read as a 32-bit int.
			playAvatarEmotion( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argEmotionId), argSelNum.I32 );
		}


		//--------------------------------
		//	@brief	グループ指定されているエモーションの終了
		//	@param	handle
		//	@param	emotion
		//	@return	void
		//--------------------------------
		private			void	stopAvatarEmotion( ScrArg argHandleId,  ScrArg argEmotionId )
		{
			stopAvatarEmotion( Util.convArgtoHash(argHandleId), Util.convArgtoHash(argEmotionId) );
		}
		//--------------------------------
		//	@brief	アバターのリップシンク開始
		//	@param	argHandleId
		//	@param	argMsg
		//	@param	argSpeed
		//	@return	void
		//--------------------------------
		protected		void	playAvatarLipSync( ScrArg argHandleId, ScrArg argMsg, ScrArg argSpeed)
		{
			// The message goes through as an unhashed string, with false for the third parameter
			// on this script path.
			playAvatarLipSync( Util.convArgtoHash(argHandleId), argMsg.Str, false, argSpeed.F );
		}
		//--------------------------------
		//	@brief	物理挙動ON/OFF
		//	@param	argHandleId
		//	@param	argEnable
		//	@return	void
		//--------------------------------
		private			void	setAvatarPhysics( ScrArg argHandleId, ScrArg argEnable )
		{
			// This command and the ones that follow each hash the handle, convert the second
			// argument with Bool or F, and forward to the uint overload of the same name.
			setAvatarPhysics( Util.convArgtoHash(argHandleId), argEnable.Bool );
		}
		//--------------------------------
		//	@brief	物理挙動の一時停止設定(ffシフト仕様)
		//	@param	argHandleId
		//	@param	argPouse
		//	@return	void
		//--------------------------------
		private			void	setAvatarPhysicPause( ScrArg argHandleId, ScrArg argPouse )
		{
			setAvatarPhysicPause( Util.convArgtoHash(argHandleId), argPouse.Bool );
		}
		//--------------------------------
		//	@brief	モデルの表示・非表示制御
		//	@param	argHandleId
		//	@param	argEnable
		//	@return	void
		//--------------------------------
		private			void	setAvatarActive( ScrArg argHandleId, ScrArg argEnable )
		{
			setAvatarActive( Util.convArgtoHash(argHandleId), argEnable.Bool );
		}
		//--------------------------------
		//	@brief	モデルの影のレンダリンOn/Off
		//	@param	argHandleId
		//	@param	argEnable
		//	@return	void
		//--------------------------------
		private			void	setAvatarShadowEnable( ScrArg argHandleId, ScrArg argEnable )
		{
			setAvatarShadowEnable( Util.convArgtoHash(argHandleId), argEnable.Bool );
		}
		//--------------------------------
		//	@brief	アバターの赤面指定
		//	@param	argHandleId
		//	@param	argRate
		//	@return	void
		//--------------------------------
		private			void	setAvatarCheek( ScrArg argHandleId, ScrArg argRate )
		{
			setAvatarCheek( Util.convArgtoHash(argHandleId), argRate.F );
		}

		//--------------------------------
		//	@brief	アバターの表情変更
		//	@param	argHandleId
		//	@param	argFaceId
		//	@return	void
		//--------------------------------
		private			void	setAvatarFace( ScrArg argHandleId, ScrArg argFaceId )
		{
			// Without extra arguments the face changes with a 0 crossfade, a 0 start and negative
			// infinity as the last value.
			setAvatarFace( Util.convArgtoHash(argHandleId), argFaceId.Str, 0.0f, 0.0f, float.NegativeInfinity );
		}
		private			void	setAvatarFace( ScrArg argHandleId, ScrArg argFaceId, ScrArg argStartNormalizeT)
		{
			// argStartNormalizeT fills the fourth parameter, and the transition stays at 0.
			setAvatarFace( Util.convArgtoHash(argHandleId), argFaceId.Str, 0.0f, argStartNormalizeT.F , float.NegativeInfinity);
		}

		//--------------------------------
		//	@brief	アバターの表情変更　(クロスフェードあり
		//	@param	argHandleId
		//	@param	argFaceId
		//	@param	transDuration	0.3fだと0.3秒。指定がない場合は0
		//	@return	void
		//--------------------------------
		private			void	setAvatarFaceCrossFade( ScrArg argHandleId, ScrArg argFaceId, ScrArg argTransDuration)
		{
			// Crossfade variants put argTransDuration, in seconds as stated in the header, in the
			// third parameter and use a start of 0 unless one is given.
			setAvatarFace( Util.convArgtoHash(argHandleId), argFaceId.Str, argTransDuration.F, 0.0f , float.NegativeInfinity);
		}
		private			void	setAvatarFaceCrossFade( ScrArg argHandleId, ScrArg argFaceId, ScrArg argTransDuration, ScrArg argStartNormalizeT)
		{
			setAvatarFace( Util.convArgtoHash(argHandleId), argFaceId.Str, argTransDuration.F, argStartNormalizeT.F , float.NegativeInfinity);
		}

		//--------------------------------
		//	@brief	アバター表情終了
		//	@param	argHandleId
		//	@return	void
		//--------------------------------
		private			void	stopAvatarFace( ScrArg argHandleId )
		{
			// Ending the face without a duration passes 0 as the transition.
			stopAvatarFace( Util.convArgtoHash(argHandleId), 0.0f );
		}
		//--------------------------------
		//	@brief	アバター表情終了　(クロスフェードあり
		//	@param	argHandleId
		//	@param	transDuration	0.3fだと0.3秒。指定がない場合は0
		//	@return	void
		//--------------------------------
		private			void	stopAvatarFaceCrossFade( ScrArg argHandleId, ScrArg argTransDuration)
		{
			stopAvatarFace( Util.convArgtoHash(argHandleId), argTransDuration.F );
		}

		//--------------------------------
		//	@brief	アバターの属性
		//	@param	argHandleId
		//	@param	argAttributeId
		//	@param	argEnable
		//	@return	void
		//--------------------------------
		private			void	setAvatarAttribute( ScrArg argHandleId, ScrArg argAttributeId, ScrArg argEnable )
		{
			Character.Avatar.Attribute atrib = Character.Avatar.Attribute.None;

			// Only the exact lowercase string "noskip" maps to an attribute. Any other name,
			// including "NoSkip", leaves Attribute.None, which is still forwarded together with
			// the enable flag.
			switch( argAttributeId.Str )
			{
				case "noskip":
					atrib	= Character.Avatar.Attribute.NoSkip;
					break;
			}
			setAvatarAttribute( Util.convArgtoHash(argHandleId), atrib, argEnable.Bool );
		}

		//--------------------------------
		//	@brief	アバターのまばたき可能フラグ
		//	@param	argHandleId
		//	@param	argEnabled
		//	@return	void
		//--------------------------------
		private			void	setAvatarEnableWink( ScrArg argHandleId, ScrArg argEnabled )
		{
			setAvatarEnableWink( Util.convArgtoHash(argHandleId), argEnabled.Bool );
		}

		//--------------------------------
		//	@brief	モデルの再生スピードを変更
		//	@param	argHandleId
		//	@param	argSpeed
		//	@return	void
		//--------------------------------
		private			void	setAvatarAnimSpeed( ScrArg argHandleId, ScrArg argSpeed )
		{
			setAvatarAnimSpeed( Util.convArgtoHash(argHandleId), argSpeed.F );
		}

		//--------------------------------
		//--------------------------------
		private			IEnumerator		createCharaIcon( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argCharaBaseId, ScrArg argIsName, ScrArg	argNodeId )
		{
			// hash is the character id used to set up the icon, and handle is the key into both
			// otherModels_ and texLoadHandle_.
			uint	hash		= Util.convArgtoHash(argCharaBaseId);
			uint	handle		= Util.convArgtoHash(argHandleId);
			bool	isName		= argIsName.Bool;

			uint	target		= Util.convArgtoHash(argHandleId);
			// Drives the uint createObject coroutine by hand and forwards each yielded value, so
			// this coroutine waits exactly as long as object creation does.
			IEnumerator		e	= createObject( Util.convArgtoHash(argHandleId), argPrefabName.Str, Util.convArgtoHash(argNodeId), Character.AnyObject.ObjType.Icon );
			while( e.MoveNext() )
			{
				yield return e.Current;
			}

			Character.AnyObject		any = null;
			// After creation the object is fetched from otherModels_ by the same handle. A missing
			// entry or a missing Icon component is reported.
			if( otherModels_.TryGetValue(target, out any ) == false )
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " CharaIconの生成に失敗" );
			}
			Icon							icon	= any.Obj.GetComponent<Icon>();
			if( null == icon )
			{
				Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " iconの取得に失敗" );
			}

			// テクスチャ読み込み
			if( texLoadHandle_.ContainsKey( handle ) == false )
			{
				// One SerialDisposable is created per handle on first use. Assigning a new inner
				// disposable to it disposes the previous one, so setting up a second icon on the
				// same handle cancels the older texture load and runs that load's finalizer.
				texLoadHandle_.Add( handle, new SerialDisposable() );
			}

			bool			loading			= true;
			SingleAssignmentDisposable	dispoise	= new SingleAssignmentDisposable();

			texLoadHandle_[ handle ].Disposable	= dispoise;

			dispoise.Disposable	= new CompositeDisposable()
			{
				icon.setup( hash, isName )
					.Subscribe(
					 (Unit a)=>
					{
					}
					,(System.Exception a)=>
					{
						Diagnostics.Error.stop( "アイコンの生成に失敗\n" + a.Message );
					}
					,()=>
					{
						dispoise.Dispose();
					}
					)
				, dispoise
				, Disposable.Create(()=>
				{
					// clearTexLoadHandle receives the handle and this load's disposable, whether
					// the load completed or was cancelled. After that the coroutine's wait ends.
					clearTexLoadHandle( handle, dispoise );
					loading			= false;
				})
			};
			while( loading == true )
			{
				yield return null;
			}
		}

		//--------------------------------
		//--------------------------------
		protected		void	createCharaIconAsync( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argCharaBaseId, ScrArg argIsName, ScrArg	argNodeId )
		{
			uint	hash		= Util.convArgtoHash(argCharaBaseId);
			uint	handle		= Util.convArgtoHash(argHandleId);
			bool	isName		= argIsName.Bool;

			// All icon work happens in the callback that createObjectAsync runs once the object
			// exists; this method itself returns immediately.
			createObjectAsync
			(
				handle
				, argPrefabName.Str
				, Util.convArgtoHash(argNodeId)
				, (any)=>
				{
					Icon							icon	= any.Obj.GetComponent<Icon>();
					if( null == icon )
					{
						Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " iconの取得に失敗" );
					}

					// テクスチャ読み込み
					if( texLoadHandle_.ContainsKey( handle ) == false )
					{
						texLoadHandle_.Add( handle, new SerialDisposable() );
					}

					SingleAssignmentDisposable	dispoise	= new SingleAssignmentDisposable();

					texLoadHandle_[ handle ].Disposable	= dispoise;

					dispoise.Disposable	= new CompositeDisposable()
					{
						icon.setup( hash, isName )
							.Subscribe(
							 (Unit a)=>
							{
							}
							,(System.Exception a)=>
							{
								Diagnostics.Error.stop( "アイコンの生成に失敗\n" + a.Message );
							}
							,()=>
							{
								dispoise.Dispose();
							}
							)
						, dispoise
						, Disposable.Create(()=>
						{
							clearTexLoadHandle( handle, dispoise );
						})
					};
				}
				, Character.AnyObject.ObjType.Icon
			);
		}
		//--------------------------------
		//--------------------------------
		private			IEnumerator		createImage( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argId, ScrArg argNodeId, ScrArg argScale )
		{
			bool			loading		= true;
			// onFinish clears loading, so this coroutine waits until the texture load's finalizer
			// has run, not just until the object exists.
			createImageBase
			(
				Util.convArgtoHash(argHandleId)
				, argPrefabName.Str
				, Util.convArgtoHash(argId)
				, Util.convArgtoHash(argNodeId)
				, argScale.F
				, ImageIllust.Base.AdjustType.Scale
				, ()=>
				{
					loading	= false;
				}
			);
			while( loading == true )
			{
				yield return null;
			}
		}

		protected		void	createImageAsync( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argId, ScrArg argNodeId )
		{
			// Uses a scale of 1 and adjust type Scale, and passes no finish callback.
			createImageBase
			(
				Util.convArgtoHash(argHandleId)
				, argPrefabName.Str
				, Util.convArgtoHash(argId)
				, Util.convArgtoHash(argNodeId)
				, 1.0f
				, ImageIllust.Base.AdjustType.Scale
				, null
			);
		}
		protected		void	createImageAsync( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argId, ScrArg argNodeId, ScrArg argScale )
		{
			createImageBase
			(
				Util.convArgtoHash(argHandleId)
				, argPrefabName.Str
				, Util.convArgtoHash(argId)
				, Util.convArgtoHash(argNodeId)
				, argScale.F
				, ImageIllust.Base.AdjustType.Scale
				, null
			);
		}
		protected		void	createImageAsync( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argId, ScrArg argNodeId, ScrArg argScale, ScrArg argAdjustType )
		{
			ImageIllust.Base.AdjustType atType = ImageIllust.Base.AdjustType.Scale;
			// The adjust type is only read when the argument is a string, and matching is done on
			// the lowercased text. For example "W" becomes "w" and maps to HSync, while any
			// unmatched or non-string value keeps Scale.
			if( ScrArg.Type.TypeStr == argAdjustType.ArgType )
			{
				switch( argAdjustType.Str.ToLower() )
				{
					case "w":
					case "x":
					case "width":
					case "hsync":
					case "horizontal":
						atType = ImageIllust.Base.AdjustType.HSync;
						break;

					case "h":
					case "y":
					case "hight":
					case "vsync":
					case "vertical":
						atType = ImageIllust.Base.AdjustType.VSync;
						break;
				}
			}

			createImageBase
			(
				Util.convArgtoHash(argHandleId)
				, argPrefabName.Str
				, Util.convArgtoHash(argId)
				, Util.convArgtoHash(argNodeId)
				, argScale.F
				, atType
				, null
			);
		}
		protected		void	createImageBase( uint handle, string prefabName, uint id, uint nodeId, float scale, ImageIllust.Base.AdjustType adjustType, System.Action onFinish )
		{
			createObjectAsync
			(
				handle
				, prefabName
				, nodeId
				, ( any )=>
				{
					ImageIllust.Base		image	= any.Obj.GetComponent<ImageIllust.Base>();
					if( null == image )
					{
						Diagnostics.Error.stop( System.Reflection.MethodBase.GetCurrentMethod().Name + " ImageIllustの取得に失敗" );
					}
					// テクスチャ読み込み
					if( texLoadHandle_.ContainsKey( handle ) == false )
					{
						texLoadHandle_.Add( handle, new SerialDisposable() );
					}
					SingleAssignmentDisposable	dispoise	= new SingleAssignmentDisposable();
					// Each image load on a handle replaces the previous one through that handle's
					// SerialDisposable, which cancels the older load.
					texLoadHandle_[ handle ].Disposable	= dispoise;
					dispoise.Disposable	= new CompositeDisposable()
					{
						image.setup( id, scale, adjustType )
							.Subscribe(
							 (Unit a)=>
							{
							}
							,(System.Exception a)=>
							{
								Diagnostics.Error.stop( "イメージの読み込みに失敗\n" + a.Message );
							}
							,()=>
							{
								dispoise.Dispose();
							}
							)
						, dispoise
						, Disposable.Create(()=>
						{
							// onFinish runs before clearTexLoadHandle, whether the load completed
							// or was cancelled by a newer load, because both paths dispose the
							// composite.
							onFinish?.Invoke();
							clearTexLoadHandle( handle, dispoise );
						})
					};
				}
				, Character.AnyObject.ObjType.Image
			);
		}

		//--------------------------------
		//--------------------------------
		protected		void	createMessageWindowAsync( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argWindowName )
		{
			// The node id is the CRC32 of the window name string, and the name itself is also
			// passed on.
			createObjectBase
			(
				Util.convArgtoHash(argHandleId),
				argPrefabName.Str,
				CRC32.compute( argWindowName.Str ),
				argWindowName.Str,
				null,
				(Character.AnyObject any)=>
				{
					// The callback runs for the created object whatever its type, so the type is
					// checked before it is treated as a message window.
					if( any.Type == Character.AnyObject.ObjType.MsgWindow)
					{
						MessageWindow wnd = any.Obj.GetComponent<MessageWindow>();
						// メッセージウインドウに必要な形で初期化処理を呼び出す
						wnd.initialize( request_.texManager, processNextWait, isClick, false);

						// If layout_.cmpt is null, the window is initialized but not added to the
						// layout.
						layout_.cmpt?.addMsgWnd(any.Obj);
					}
				},
				Character.AnyObject.ObjType.MsgWindow
			);
		}

		//--------------------------------
		//--------------------------------
		protected		IEnumerator		createObject( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId )
		{
			// The ScrArg overload leaves objType at None.
			return	createObject( Util.convArgtoHash(argHandleId), argPrefabName.Str, Util.convArgtoHash(argNodeId) );
		}
		// メッセージウィンドウなんかは含まれない
		protected		IEnumerator		createObject( uint handleId, string prefabName, uint nodeId, Character.AnyObject.ObjType objType = Character.AnyObject.ObjType.None )
		{
			bool			loading		= true;
			// The completion callback receives the created object but only clears loading. Callers
			// look the object up afterwards, as createCharaIcon does in otherModels_.
			createObjectBase( handleId, prefabName, nodeId, null, null, (Character.AnyObject a)=>{ loading = false; }, objType );
			while( loading == true ){ yield return null; }
		}

		//--------------------------------
		//	@param	argHandle
		//	@param	argPrefabName
		//--------------------------------
		protected		void	createObjectAsync( ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId )
		{
			// Passes no action, so the object is created with no follow-up step.
			createObjectAsync( Util.convArgtoHash(argHandleId), argPrefabName.Str, Util.convArgtoHash(argNodeId), null );
		}
		// メッセージウィンドウなんかは含まれない
		protected		void	createObjectAsync( uint handleId, string prefabName, uint nodeId, System.Action<Character.AnyObject> action, Character.AnyObject.ObjType objType = Character.AnyObject.ObjType.None )
		{
			createObjectBase( handleId, prefabName, nodeId, null, null, action, objType );
		}


		//--------------------------------
        protected IEnumerator createNodeObject(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId, ScrArg argRootName)
        {
            // The node id and root name are passed as raw strings, not hashes, unlike the other
            // create commands here.
            return createNodeObject(Util.convArgtoHash(argHandleId), argPrefabName.Str, argNodeId.Str, argRootName.Str);
        }
	}
}
