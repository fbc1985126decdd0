/*
 * Swaps the shaders on a list of mesh renderers by name, pairing each renderer with the name at
 * the same index in meshesShader_. Awake reapplies the stored names when isAwake_ is set.
 * setShader(mode, cubeTex) instead moves toon line shaders to the variant for the given mode and
 * binds a ramp texture, and it throws if that variant cannot be found.
 */
using UnityEngine;
using System;

namespace Core.Mesh
{
	public class RelocatedMeshShader : MonoBehaviourEx
	{
		[SerializeField]
		private MeshRenderer[] meshes_;
		[SerializeField]
		private string[] meshesShader_;
		[SerializeField]
		private bool isAwake_;



		public MeshRenderer[] Meshes { get { return this.meshes_; } }
		public string[] MeshesShader { get { return this.meshesShader_; } }

		~RelocatedMeshShader()
		{
			this.meshes_ = null;
			this.meshesShader_ = null;
		}

		public void setShader( string mode, Texture cubeTex )
		{
            Array.ForEach(this.meshes_, i =>
			{
				// IndexOf returns the first match, so a renderer listed twice always gets the name
				// from its first slot; reading i.material gives this renderer its own material
				// instance, leaving shared materials unchanged.
				var shaderName = this.meshesShader_[Array.IndexOf( this.meshes_, i )];
				var mat = i.material;

                if (shaderName.StartsWith("Alice/Alice_Toon_Line_"))
                {
                    var modeShader = "Alice/Alice_Toon_Line_" + mode;
                    var shader = SceneResources.findShader(modeShader);


                    if (shader == null)
                    {
                        throw new Exception(string.Format("not found shader [{0}]", modeShader));
                    }
                    mat.shader = shader;
                    mat.EnableKeyword("_ToonRamp");
                    mat.SetTexture("_ToonRamp", cubeTex);
                }
                else
                {
                    mat.shader = Shader.Find(shaderName);
                }
            });
		}
		public void setShader()
		{
			Array.ForEach( this.meshes_, i =>
		   {
			   var shaderName = this.meshesShader_[Array.IndexOf( this.meshes_, i )];
			   var mat = i.material;
			   mat.shader = Shader.Find( shaderName );
		   } );
		}

		// Use this for initialization
		void Awake()
		{
			if ( this.isAwake_ )
			{
				this.setShader();
			}
		}
	}

}
