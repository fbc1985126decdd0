/*
 * Holds a prefab's serialized renderers (relocated skins, other skinned meshes and plain meshes)
 * together with their shader names, and switches material shaders between modes. On Awake,
 * getAllMaterial() collects every non-null material into allMaterial_, with a parallel list of
 * original shader names. setShaderAll() and setShader(mode) pass materials through resetShader(),
 * which uses shaderChangeNames to map a shader to its base name and loads base + "_" + mode from
 * SceneResources. setShader() with no argument instead assigns each mesh the shader named at the
 * same index in meshesShader_.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Mesh;
using UnityEngine;


namespace Common.Avatar
{
	public class PrefabSkinMeshs : MonoBehaviourEx
	{
		/// <summary>
		/// allMaterial_ and allMaterialShader_ are filled together, so index i in one always
		/// matches index i in the other.
		/// </summary>
		private List<Material> allMaterial_ = new List<Material>();
		private List<string>    allMaterialShader_ = new List<string>();
		/// <summary>
		/// Keyed by material instance ID; if the same material was collected more than once, the
		/// first recorded shader name is kept.
		/// </summary>
		public  Dictionary<int,string> getMaterialShaderInfo()
	    {
		    var dic = new Dictionary<int, string>();
		    for (int i = 0; i < this.allMaterial_.Count; ++i)
		    {
				var hash = this.allMaterial_[i].GetInstanceID();
				// Duplicates are skipped because Dictionary.Add would throw on a repeated key.
				if (dic.ContainsKey(hash)) continue;
			    
				dic.Add(hash, this.allMaterialShader_[i]);
		    }
		    return dic;
	    }

		public List<Material> AllMaterial
		{
			get { return this.allMaterial_; }
		}
		
		public RelocatedSkinMeshObj[] Skins
		{
			get { return this.skins_; }
		}
		
		[SerializeField]
		private RelocatedSkinMeshObj[] skins_;
		
		[SerializeField]
		private string[] skinShader_;
		
		[SerializeField]
		private SkinnedMeshRenderer[] otherSkins_;

		[SerializeField]
		private MeshRenderer[] meshes_;
		
		[SerializeField]
		private string[] meshesShader_;

		public string[] MeshesShader
		{
			get { return this.meshesShader_; }
		}
		public MeshRenderer[] Meshes
		{
			get { return this.meshes_; }
		}
		public string[] SkinShader
		{
			get { return this.skinShader_; }
		}
		public SkinnedMeshRenderer[] OtherSkins
		{
			get { return this.otherSkins_; }
		}

		// awakeで動くよ
		[SerializeField]
		private bool isAwake_;
		public List<Renderer> getAllRenderers()
		{
			// The order matches collection order: relocated skins first, then other skinned
			// meshes, then mesh renderers.
			return this.skins_.Select<RelocatedSkinMeshObj, Renderer>(i => i.Skin)
				.Concat(this.otherSkins_)
				.Concat(this.meshes_)
				.ToList();
		}

		~PrefabSkinMeshs()
		{
			//...clear.
			this.meshes_ = null;
			this.meshesShader_ = null;
		}

		void resetShader(Material mtl, string mode)
		{
			if (mtl == null) return;

			// get shader.
			var shader = mtl.shader.name;
            // Materials whose names start with "xx_" or "yy_" are never changed.
            if (!mtl.name.StartsWith("xx_") && !mtl.name.StartsWith("yy_"))
            {  
				//ShaderChange
				var findShader = string.Empty;

				// A listed shader is replaced by its base name plus the mode suffix, e.g.
				// "Alice/Alice_Toon_01_Home" with mode "Battle" becomes
				// "Alice/Alice_Toon_01_Battle".
				if (shaderChangeNames.TryGetValue(shader, out findShader))
				{
					// Base names also map to themselves, so a material already on a base shader
					// still receives the mode suffix.
					var changeShader = findShader + "_" + mode;

					var sdr = SceneResources.findShader(changeShader);
					if (sdr == null)
					{
						//...Shaderが見つからない.
						throw (new Exception(string.Format("not found shader [{0}]", changeShader)));
					}
					mtl.shader = sdr;
				}
				else
				{
					// An unlisted shader is looked up again under its own name, with no mode
					// suffix.
					mtl.shader = SceneResources.findShader(shader);
				}

               
            }

		}

		public void setShaderAll(string mode)
		{
			// Uses the materials collected in Awake when that list exists; otherwise only meshes_
			// is walked, and skinned renderers are left unchanged.
			if (this.allMaterial_ != null)
			{
				this.allMaterial_.ForEach(i => resetShader(i, mode));
			}
			else
			{
				// Null renderers and null material arrays are skipped before resetShader() runs.
				Array.ForEach(this.meshes_
				              , delegate(MeshRenderer i)
				{
					if (i == null) return;
					var materials = i.materials;
					if (materials == null) return;
					Array.ForEach(materials
					              , delegate(Material mtl)
					{
						resetShader(mtl, mode);
					});
				});
			}
		}

		public void setShader(string mode)
		{
			// Touches only meshes_, never the skinned renderers.
			Array.ForEach(meshes_
			              , delegate(MeshRenderer i)
			{
				if (i == null) return;
				var materials = i.materials;
				if (materials == null) return;
				Array.ForEach(materials
				              , delegate(Material mtl)
				{
					resetShader(mtl, mode);
				});
			});
		}

		public void setShader() 
		{
			// Restores one shader per mesh, and only on its first material (i.material).
			Array.ForEach(meshes_
			              , delegate(MeshRenderer i)
			{
				// The index comes from Array.IndexOf, so a renderer listed twice always uses the
				// shader name at its first position.
				var toonShader = this.meshesShader_[Array.IndexOf(meshes_, i)];
				var mt = i.material;
				mt.shader = SceneResources.findShader(toonShader);
			});
		}

		void Awake()
		{
			if (isAwake_)
			{
			}
			// Runs on every Awake, so renderers or materials added after Awake are missing from
			// allMaterial_ until getAllMaterial() is called again.
			getAllMaterial();
		}

		/// <summary>
		/// Maps each toon shader variant, including the Battle, Home, Organization and Eyebrows
		/// forms, to its base name, which resetShader() then suffixes with the requested mode.
		/// </summary>
		public static Dictionary<string, string> shaderChangeNames = new Dictionary<string, string>
		{
		{"Alice/Alice_Toon_Line_01", "Alice/Alice_Toon_Line_01"},
		{"Alice/Alice_Toon_Line_01_Battle", "Alice/Alice_Toon_Line_01"},
		{"Alice/Alice_Toon_Line_01_Home", "Alice/Alice_Toon_Line_01"},
		{"Alice/Alice_Toon_Line_01_Organization", "Alice/Alice_Toon_Line_01"},
		{"Alice/Alice_Toon_Line_01_Eyebrows", "Alice/Alice_Toon_Line_01"},
		{"Alice/Alice_Toon_Line_01_Matcap", "Alice/Alice_Toon_Line_01_Matcap"},
		{"Alice/Alice_Toon_Line_01_Matcap_Home", "Alice/Alice_Toon_Line_01_Matcap"},
		{"Alice/Alice_Toon_Line_01_Matcap_Battle", "Alice/Alice_Toon_Line_01_Matcap"},
		{"Alice/Alice_Toon_Line_01_Matcap_Organization", "Alice/Alice_Toon_Line_01_Matcap"},

		{"Alice/Alice_Toon_01", "Alice/Alice_Toon_01"},
		{"Alice/Alice_Toon_01_Battle", "Alice/Alice_Toon_01"},
		{"Alice/Alice_Toon_01_Home", "Alice/Alice_Toon_01"},
		{"Alice/Alice_Toon_01_Organization", "Alice/Alice_Toon_01"},
		{"Alice/Alice_Toon_01_Eyebrows", "Alice/Alice_Toon_01"},
		{"Alice/Alice_Toon_01_Matcap", "Alice/Alice_Toon_01_Matcap"},
		{"Alice/Alice_Toon_01_Matcap_Battle", "Alice/Alice_Toon_01_Matcap"},
		{"Alice/Alice_Toon_01_Matcap_Home", "Alice/Alice_Toon_01_Matcap"},
		{"Alice/Alice_Toon_01_Matcap_Organization", "Alice/Alice_Toon_01_Matcap"},
};


	    public void getAllMaterial()
	    {
	        // Appends rather than rebuilding, so each further call adds the same materials again;
	        // null renderers and null material slots are skipped.
	        for (int j = 0; j < this.skins_.Length; j++)
	        {
                if (this.skins_[j] == null) continue;

                for (int i = 0; i < this.skins_[j].Skin.materials.Length; ++i)
                {
                    if (this.skins_[j].Skin.materials[i] == null) continue;
                    this.allMaterial_.Add( this.skins_[j].Skin.materials[i]);
                    this.allMaterialShader_.Add(  this.skins_[j].Skin.materials[i].shader.name);
                }
	        }
		    for (int j = 0; j < this.otherSkins_.Length; j++)
		    {
				if (this.otherSkins_[j] == null) continue;

				for (int i = 0; i < this.otherSkins_[j].materials.Length; ++i)
			    {
				    if (this.otherSkins_[j].materials[i] == null) continue;
				    this.allMaterial_.Add( this.otherSkins_[j].materials[i]);
				    this.allMaterialShader_.Add(  this.otherSkins_[j].materials[i].shader.name);
			    }
		    }
		    
		    // Mesh renderers are collected last, after both kinds of skinned renderer.
		    for (int j = 0; j < this.meshes_.Length; j++)
		    {
				if (this.meshes_[j] == null) continue;
				
				for (int i = 0; i < this.meshes_[j].materials.Length; ++i)
				{
					if (this.meshes_[j].materials[i] == null) continue;
					this.allMaterial_.Add(this.meshes_[j].materials[i]);
					this.allMaterialShader_.Add(this.meshes_[j].materials[i].shader.name);
				}
		    }
		}
	}
}
