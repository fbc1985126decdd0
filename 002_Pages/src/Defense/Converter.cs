/*
 * Declares an empty Unity component with no fields or behaviour of its own.
 */
using UnityEngine;
using System;
using LitJson;

namespace Defense
{
	public class Converter : MonoBehaviour {
	}
}
