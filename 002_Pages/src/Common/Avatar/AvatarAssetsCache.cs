namespace Common.Avatar
{
    /// <summary>
    /// The assets that avatars share and reuse: the animator controller with every state, the
    /// parts and the clips they load.
    /// </summary>
    public class AvatarAssetsCache
    {
        /// <summary>The controller every main character's avatar plays its states with.</summary>
        public const string ALL_STATES_ANIMATION_CONTROLLER = "allStatesAnimationController";

        /// <summary>
        /// The bundle of that controller; it ships with the app, so the start-up registers it
        /// among the local asset files.
        /// </summary>
        public static string AllStatesAnimationControllerPath
        {
            get { return Configs.AssetPathConverter.convertAssetBundlePath(ALL_STATES_ANIMATION_CONTROLLER); }
        }
    }
}
