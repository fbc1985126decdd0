/*
 * Runs global startup once: the first instance to wake initializes Configs and both sound player
 * configs, resets Time.timeScale to 1 and destroys its GameObject. Later instances see the static
 * flag and only destroy themselves.
 */
using UnityEngine;


namespace Sandbox.AliceViewer
{
  /// <summary>  
  /// ゲーム起動時の初期化クラスゥ
  /// </summary>
  public class GameInitializer : MonoBehaviour
  {
    /// <summary>初期化済みか</summary>
    private static bool isInitialized_g = false;

    void Awake()
    {
      if (isInitialized_g)
      {
        Destroy(gameObject);
        return;
      }
      isInitialized_g = true;

      Configs.initialize(new ConfigsParameters());

      Sound.PlayerConfigUnity.initialize( new Config.SoundConfigsParametersUnity() );
      Sound.PlayerConfigAdx.initialize( new Config.SoundConfigsParametersAdx() );

      Time.timeScale = 1.0f;
      Destroy(gameObject);
    }
  }
}
