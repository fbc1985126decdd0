/*
 * Binds two functions on the shared Script.Environment in Start, letting scripts set the teller
 * name text and show or hide its object. Each setter does nothing while its serialized reference
 * is unset.
 */
using UnityEngine;
using UnityEngine.UI;
using Script;

namespace Sandbox.LayouterTest
{
	public sealed class TestLayout : LayoutComponents
	{
		[SerializeField]
		private GameObject tellerObject_;
		[SerializeField]
		private Text tellerName_;

		void Start()
		{
			var environment = Singleton<Script.Environment>.Instance;
			var functions = environment.Functions;

			functions.bind<string>("setTellerName", setTellerName);
			functions.bind<bool>("setVisibleTellerName", setVisibleTellerName);
		}

		private void setTellerName(string name)
		{
			if (tellerName_ != null)
			{
				tellerName_.text = name;
			}
		}

		private void setVisibleTellerName(bool visible)
		{
			if (tellerObject_ != null)
			{
				tellerObject_.SetActive(visible);
			}
		}
	}
}
