/*
 * Adapts an XmlDocument to the BCConverterTokenTree node interface so the base converter can walk
 * XML as generic nodes. init must store the document first, because getScriptSpecVersion and
 * getTopNode both query its "root" element. Each navigation call wraps the XmlNode it finds in a
 * new MyNode, or returns null when there is no such node.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

namespace Kite
{
	/// <summary>
	/// XML解析ツリー。
	/// </summary>
	public class BCConverterXMLTree : BCConverterTokenTree
	{
		public BCConverterXMLTree()
		{
		}


		/// <summary>
		/// Returns 0 when root or its scriptSpecVersion attribute is missing. A non-numeric value
		/// also gives 0, since TryParse sets version_num to 0 on failure. For example,
		/// scriptSpecVersion="3" yields 3.
		/// </summary>
		protected override int getScriptSpecVersion()
		{
			XmlNode top = xml_.SelectSingleNode("root");
			if (top == null) {
				return 0;
			}
			MyNode n = new MyNode(top);
			string version = string.Empty;
			if (false == n.getAttrValue("scriptSpecVersion", ref version)) {
				return 0;
			}

			int version_num = 0;
			int.TryParse(version, out version_num);
			return version_num;
		}


		/// <summary>
		/// The first child of root becomes the top node. A missing or empty root gives null.
		/// </summary>
		protected override Node getTopNode()
		{
			XmlNode top = xml_.SelectSingleNode("root");
			if (top == null) {
				return null;
			}
			if (top.ChildNodes.Count <= 0) {
				return null;
			}
			return new MyNode(top.ChildNodes[0]);
		}



		protected override Scope createNewScope(BCConverterTokenTree parent, Node topNode, Dictionary<string, int> argValList, string scopeName)
		{
			return new Scope(parent, topNode, true, argValList, scopeName);
		}







		/// <summary>
		/// Call this before the tree is walked, since the overrides above read xml_.
		/// </summary>
		public void init(XmlDocument xml) {
			xml_ = xml;
		}







		private class MyNode : Node
		{
			public MyNode(XmlNode xmlNode) {
				curNode_ = xmlNode;
			}

			public override Node getChild(int index) {
				if (index < 0 || curNode_.ChildNodes.Count <= index) {
					return null;
				}
				return new MyNode(curNode_.ChildNodes[index]);
			}

			public override Node getParent() {
				if (curNode_.ParentNode == null) {
					return null;
				}
				return new MyNode(curNode_.ParentNode);
			}

			public override string getName() {
				return curNode_.LocalName;
			}

			public override Node nextSibling() {
				if (curNode_.NextSibling == null) {
					return null;
				}
				return new MyNode(curNode_.NextSibling);
			}

			/// <summary>
			/// Attributes are matched by LocalName, so any namespace prefix is ignored. The first
			/// match wins, and value is left unchanged when false is returned.
			/// </summary>
			public override bool getAttrValue(string id, ref string value) {
				if (curNode_.Attributes == null) {
					return false;
				}
				for (int i=0; i<curNode_.Attributes.Count; ++i) {
					if (id == curNode_.Attributes[i].LocalName) {
						value = curNode_.Attributes[i].Value;
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// InnerText joins the text of all descendants, not only direct text.
			/// </summary>
			public override string getValue() {
				return curNode_.InnerText;
			}


			public override int getChildCount() {
				return curNode_.ChildNodes.Count;
			}


			public override Node findChild(string name) {
				// SelectSingleNode returns null when no child matches, in which case null is returned.
				XmlNode child = curNode_.SelectSingleNode(name);
				if (child == null) {
					return null;
				}
				return new MyNode(child);
			}


			/// <summary>
			/// A missing line attribute leaves the default "0". A non-numeric value makes int.Parse
			/// throw.
			/// </summary>
			public override int getScriptLine() {
				string lineValue = "0";
				getAttrValue("line", ref lineValue);

				return int.Parse(lineValue);
			}





			private XmlNode curNode_;


		};


		private XmlDocument xml_;

	}

}
