/*
 * RawImage-based UI graphic that makes its own material from shader_ and gradTex_ the first time
 * it is needed, in Awake or Update. It writes gradScl and gradOfs to that material, and to the
 * mask material when there is one, on every Update. Shader property IDs are looked up once into
 * statics that all instances share. OnDestroy destroys the material it made.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;
using UI;

namespace Common.Fx {
  /// <summary>
  /// グラデーションさせるスクリプトだよ
  /// このコンポーネントがアッタッチされるゲームオブジェクトには
  /// RawImageもアッタッチされている必要があるよ
  /// 【追記】UIParticleRenderとセットで使うときはUIParticleRenderより下に配置してください(Hierarchyビューで）
  /// </summary>
  [ExecuteInEditMode]
  [AddComponentMenu("Common/Fx/UIGradAdd")]
  public sealed class UIGradAdd : UIRawImageEx {
    public enum ShaderType : int {
      UseA,
      UseRGB
    }

    [SerializeField]
    Texture2D gradTex_;

    /// <summary>
    /// 変色レート
    /// </summary>
    public float gradScl= 1f;

    /// <summary>
    /// グラデーションの位置がずれる
    /// </summary>
    public float gradOfs= 0f;

    /// <summary>
    /// 使用しているシェーダーの方式
    /// </summary>
    [SerializeField]
    ShaderType shaderType_;

    /// <summary>
    /// 使用しているシェーダー
    /// </summary>
    [SerializeField]
    Shader shader_;

    /// <summary>
    /// A value of zero means the IDs have not been looked up yet, and checkSNHash uses the _GradTex
    /// ID to test for this.
    /// </summary>
    static int sNHashGradTex_g;
    static int sNHashGScl_g;
    static int sNHashGOfs_g;

    /// <summary>
    /// 各値の変更
    /// </summary>
    void Update() {
      // The values are written every frame, so changes other scripts make to the public fields
      // show up without any notice being sent.
      checkSNHash();
      checkMaterial();
      m_Material.SetFloat(sNHashGScl_g, gradScl);
      m_Material.SetFloat(sNHashGOfs_g, gradOfs);
      m_MaskMaterial?.SetFloat(sNHashGScl_g, gradScl);
      m_MaskMaterial?.SetFloat(sNHashGOfs_g, gradOfs);
    }

    protected override void Awake() {
      // The material is built before base.Awake runs.
      checkMaterial();
      base.Awake();
    }

    protected override void OnDestroy() {
      DestroyImmediate(m_Material);
      m_Material= null;
      base.OnDestroy();
    }

    /// <summary>
    /// シェーダー情報が消えた時のエラー処理
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    void checkShader() {
      if (!Application.isPlaying && shader_ == null) {
        shaderType_= ShaderType.UseA;
        shader_= Shader.Find("Almetix/UIImg/GradAdd_A");
      }
    }

    void checkMaterial() {

      // すでに、マテリアルが有れば返す
      if (m_Material != null) return;

      // シェーダーのプロパティを格納
      checkSNHash();

      //マテリアル生成
      m_Material= new Material(shader_);

      //各プロパティに反映
      m_Material.SetTexture (sNHashGradTex_g, gradTex_);
      m_Material.SetFloat   (sNHashGScl_g, gradScl);
      m_Material.SetFloat   (sNHashGOfs_g, gradOfs);

      // Marks the graphic's material dirty so the UI system picks up the new material.
      this.SetMaterialDirty();
    }

    /// <summary>
    /// シェーダーのプロパティを格納する
    /// </summary>
    void checkSNHash() {
      if (sNHashGradTex_g != 0) return;

      sNHashGradTex_g= Shader.PropertyToID("_GradTex");
      sNHashGScl_g= Shader.PropertyToID ("_GradScl");
      sNHashGOfs_g= Shader.PropertyToID ("_GradOfs");
    }
  }
}
