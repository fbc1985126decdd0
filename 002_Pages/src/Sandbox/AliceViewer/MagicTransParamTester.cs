/*
 * Declares an internal MonoBehaviourEx subclass that adds no members.
 */
using UnityEngine;


using Common.Avatar;

using UnityEngine.SceneManagement;


namespace Sandbox.AliceViewer
{
  internal class MagicTransParamTester : MonoBehaviourEx
  {
  }
}
