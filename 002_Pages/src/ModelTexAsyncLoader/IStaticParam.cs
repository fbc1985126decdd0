/*
 * Generic contract that returns a shared Material for a Component of type RendererClass.
 */
using UnityEngine;

namespace ModelTexAsyncLoader
{
	public interface IStaticParam<RendererClass> where RendererClass : Component
	{
		Material getSharedMat(RendererClass tgt);
	}
}
