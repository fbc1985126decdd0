using UnityEngine;
using System;
using Common.LitJson;

namespace Defense
{
	public class Converter : MonoBehaviour {
	}
}
