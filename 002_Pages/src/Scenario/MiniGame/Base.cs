/*
 * Base for scenario mini-games. setup registers the script commands from bind with the
 * ScenarioPlayer under BindName and creates the message table; delete unregisters them and clears
 * it. Scripts fill the table with minigame_setMsg and call minigame_confirmMsg to run the setupMsg
 * hook, after which getMsg reads entries by hash or by key string.
 */
namespace Scenario.MiniGame
{
  using System.Collections.Generic;
	using UnityEngine;
	using static Util;

  /// ミニゲームベース
	public abstract class Base : MonoBehaviourEx
	{
		protected ScenarioPlayer player_;

		protected Dictionary<uint, string> msgList_;

		[NaughtyAttributes.ShowNativeProperty]
		protected abstract string BindName { get; }


		public virtual void setup(ScenarioPlayer player)
		{
			// Function束縛
			this.player_ = player;

			var cmdBinder = new FunctionUtil.FunctionBinder();

			this.bind(ref cmdBinder);

			this.player_.addBindFunction(BindName, cmdBinder);


			this.msgList_ = new Dictionary<uint, string>();
		}

		public virtual void delete()
		{
			if(null != (object)this.player_)
				this.player_.removeBindFunction(BindName);

			this.player_ = null;

			if(null == this.msgList_)
				return;

			this.msgList_.Clear();
		}

		public string getMsg(uint hash)
		{
			string str = null;

			if(null != this.msgList_)
				this.msgList_.TryGetValue(hash, out str);

			// A hash that is not in the table leaves str null before conversion; variable tags are
			// filled from the player's current MessageSetting.
			str	=	Util.convMessage(str);

			if(null != this.player_)
				str = Util.convVarTag( str, this.player_.MessageSetting.variable);

			return str;
		}

		public string getMsg(string key)
		{
			return this.getMsg( PMath.CRC32.compute( key, uint.MaxValue ) );
		}

		public virtual void setupMsg()
		{
		}

		protected virtual void bind(ref FunctionUtil.FunctionBinder binder)
		{
			binder.bindSA( "minigame_setMsg",     this.setMsg );
			binder.bind(   "minigame_confirmMsg", this.confirmMsg );
		}

		private void setMsg(ScrArg argKey, ScrArg argMsg)
		{
			// Writing through the indexer lets a repeated key replace the earlier text.
			this.msgList_[ Util.convArgtoHash(argKey) ] = argMsg.Str;
		}

		private void confirmMsg()
		{
			this.setupMsg();
		}
	}
}
