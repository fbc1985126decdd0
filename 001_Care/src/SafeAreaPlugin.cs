/*
 * Caches the real screen size and the device safe-area rectangle, and hands the rectangle out as a
 * Rect. Both values come on first use from AppCoreInfo.getRealScreenSize and the Java
 * DeviceInformation helper. reset reads both again, and forceSetResolution overrides the size. The
 * safe area falls back to the whole screen when the Java side gives no usable four-int array.
 */
using UnityEngine;

/// <summary>
/// デバイスから安全領域を取得し、正常化するスクリプト
/// </summary>
public static class SafeAreaPlugin {
    /// <summary>
    /// 本当の解像度
    /// </summary>
    static Vector2? resolution_g = null;

    /// <summary>
    /// 安全領域
    /// </summary>
    static Vector4? safeArea_g = null;

    /// <summary>
    /// 画面解像度
    /// </summary>
    public static Vector2 Resolution {
        get {
            if(!resolution_g.HasValue) {
                reset();
            }
            return resolution_g.Value;
        }
    }

    /// <summary>
    /// 画面状態を取得しなおす
    /// </summary>
    public static void reset() {
        // reset overwrites any size set by forceSetResolution with the device value.
        resolution_g = Almetix.AppCoreInfo.getRealScreenSize();
        float x, y, w, h;
        getSafeAreaPluginImpl(out x, out y, out w, out h);
        // The Vector4 stores x, y, width and height in its x, y, z and w fields.
        safeArea_g = new UnityEngine.Vector4(x, y, w, h);
    }

    /// <summary>
    /// 安全矩形を取得る
    /// </summary>
    public static Rect getRect() {
        // Only an unset size is read here, so a forced resolution survives. The size must be set
        // before getSafeAreaPluginImpl runs.
        if(!resolution_g.HasValue) {
            resolution_g = Almetix.AppCoreInfo.getRealScreenSize();
        }
        float x, y, w, h;
        if(!safeArea_g.HasValue) {
            getSafeAreaPluginImpl(out x, out y, out w, out h);
            safeArea_g = new UnityEngine.Vector4(x, y, w, h);
        } else {
            var vec = safeArea_g.Value;
            x = vec.x;
            y = vec.y;
            w = vec.z;
            h = vec.w;
        }
        return new Rect(x, y, w, h);
    }

    /// <summary>
    /// 解像度を強制的に指定する
    /// 指定してない場合は実機の解像度が使われる
    /// </summary>
    /// <param name="resolution">解像度</param>
    public static void forceSetResolution(Vector2 resolution) {
        // Changing the size does not touch a safe area that is already cached. reset would read
        // the area again, but it would also replace this size.
        resolution_g = resolution;
    }

    static void getSafeAreaPluginImpl(out float x, out float y, out float w, out float h) {
        Vector2 resolution = resolution_g.Value; //!ここでは保証されている

        // Full-screen fallback: a 1080 by 2340 screen with a failing Java call yields Rect(0, 0,
        // 1080, 2340).
        x = y = 0.0f;
        w = resolution.x;
        h = resolution.y;

        try {
            using (AndroidJavaClass jc = new AndroidJavaClass("net.inc.pyramid.appinfo.DeviceInformation")) {
                using(AndroidJavaObject activity = jc.CallStatic<AndroidJavaObject>("getSafeAreaPlugin")) {
                    if(null != activity) {
                        if(System.IntPtr.Zero != activity.GetRawObject()) {
                            int[] vec4 = AndroidJNIHelper.ConvertFromJNIArray<int[]>(activity.GetRawObject());
                            // An array of any other length keeps the full-screen fallback.
                            if(4 == vec4.Length) {
                                x = (float)vec4[0];
                                y = (float)vec4[1];
                                w = (float)vec4[2];
                                h = (float)vec4[3];
                            }
                        }
                    }
                }
            }
        } catch (System.Exception e) {
            Debug.LogException(e);
        }
    }
}
