/*
 * A scope for the script runtime that holds functions, variables, labels and messages, with
 * lookups that walk up the parent chain. The plain constructor makes fresh tables. The two-flag
 * constructor may share tables with the global Singleton environment, and the parent constructor
 * makes a child that shares the parent's Messages. setVariable updates the nearest scope that
 * already has the key or else creates it locally. getVariables and setVariables touch only this
 * scope. Labels and messages are created lazily on first access.
 */
using UnityEngine;

namespace Script {
	public class Environment {

		private Functions functions_;
		private Variables variables_;
		private Variables labels_;
		private Messages messages_;
		private Environment parent_;

		public Environment() {
			functions_ = new Functions();
			variables_ = new Variables();
		}

		/// <summary>
		/// No parent is set, so lookups stop at this scope.
		/// </summary>
		public Environment(bool isSharedVariables, bool isSharedFunctions) {
			if (isSharedFunctions) {
				functions_ = Singleton<Environment>.Instance.Functions;
			} else {
				functions_ = new Functions();
			}
			if (isSharedVariables) {
				variables_ = Singleton<Environment>.Instance.Variable;
			} else {
				variables_ = new Variables();
			}
		}

		public Environment(Environment parent) {
			functions_ = new Functions();
			variables_ = new Variables();
			// Reading parent.Message creates the parent's Messages if it had none, and the child
			// then shares that object.
			messages_ = parent.Message;
			parent_ = parent;
		}

		public Environment Parent {
			get {
				return parent_;
			}
		}

		/// <summary>
		/// A null value counts as absent, so a local null falls through to the parent, whereas
		/// setVariableTraverse checks whether the key exists.
		/// </summary>
		public object getVariable(string key) {
			var ret = variables_[key];
			if (null != ret) {
				return ret;
			}
			if (null == parent_) {
				return null;
			}
			return parent_.getVariable(key);
		}

		private bool setVariableTraverse(string key, object value) {
			if (variables_.isExist(key)) {
				variables_[key] = value;
				return true;
			}
			if (null == parent_) {
				return false;
			}
			return parent_.setVariableTraverse(key, value);
		}

		/// <summary>
		/// If the parent holds "x", child.setVariable("x", 1) updates the parent, while a new key
		/// "y" is stored in the child.
		/// </summary>
		public void setVariable(string key, object value) {
			if (setVariableTraverse(key, value)) {
				return;
			}
			variables_[key] = value;
		}

		/// <summary>
		/// This scope's own value only, without the parent lookup of getVariable.
		/// </summary>
		public object getVariables(string key) {
			return variables_[key];
		}

		public void setVariables(string key, object value) {
			variables_[key] = value;
		}

		public Functions.Proxy getFuncsiton(string key, bool needRreturnValue, int argc) {
			// The key combines name, return flag and argument count through createKey, so
			// overloads of the same name differ by arity.
			return getFuncsiton(Script.Functions.createKey(key, needRreturnValue, argc));
		}

		public Functions.Proxy getFuncsiton(string key) {
			if (functions_.isExist(key)) {
				return functions_.getProxy(key);
			}
			if (null == parent_) {
				return null;
			}
			return parent_.getFuncsiton(key);
		}

		/// <summary>
		/// メッセージの取得
		/// </summary>
		/// <param name="key">取得したい文字列キー</param>
		/// <param name="state">ステート情報（スキップ、オート、通常かどうか）</param>
		public string getMessages(string key, StateStack.State state) {
			// Uses the Message property, so an empty Messages may be created here before the
			// parent is searched.
			if (Message.isExist(key)) {
				return Message.getMessage(key, state);
			}
			if (null == parent_) {
				return null;
			}
			return parent_.getMessages(key, state);
		}

		/// <summary>
		/// Returns the whole label table of the first scope that has the key, not the label's
		/// value.
		/// </summary>
		public Variables getLabels(string key) {
			if (Label.isExist(key)) {
				return Label;
			}
			if (null == parent_) {
				return null;
			}
			return parent_.getLabels(key);
		}

		public Functions Functions {
			get {
				return functions_;
			}
		}

		public Variables Variable {
			get {
				return variables_;
			}
		}

		public Variables Label {
			get {
				if (null == labels_) {
					labels_ = new Variables();
				}
				return labels_;
			}
		}

		public Messages Message {
			get {
				if (null == messages_) {
					// The language is read once, at first access.
					var lang = Configs.Language;
					messages_ = new Messages(lang);
				}
				return messages_;
			}
			set {
				messages_ = value;
			}
		}

		public void clear() {
			// When the tables are shared with the Singleton, this also empties the shared ones;
			// the parent is not touched.
			functions_.clear();
			variables_.clear();
			if (null != labels_) {
				labels_.clear();
			}
			if (null != messages_) {
				messages_.clear();
			}
		}
	}
}
