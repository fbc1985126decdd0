/*
 * Describes how one avatar is to be built. It sets which body meshes are used, which part groups
 * load, which animation and accessory set apply, and the physics, shadow, wink, shader and
 * mesh-unload options. Instances come only from create, which fills a fixed preset per ModelMode
 * through setup; setLoadTarget can later replace the part set. isEqual compares the build fields,
 * so two settings made from the same mode under the same graphics setting match.
 */
namespace Common.Avatar
{
    using System;
    using UnityEngine;

    public sealed class AvatarSetting
    {
        /// <summary>
        /// One bit per part group, combined with bitwise OR. isLoad reports true if any tested bit
        /// is set.
        /// </summary>
        [Flags]
        public enum LoadPartsFlag
        {
            Arm = 1 << 0,
            Leg = 1 << 1,
            ArmOpt = 1 << 2,
            LegOpt = 1 << 3,
            ArmVer = 1 << 4,
            LegVer = 1 << 5,
            LongWep = 1 << 6,
            ShortWep = 1 << 7,
            Sp = 1 << 8,
            Accessory = 1 << 9,
        }

        /// <summary>
        /// Selects which of the body, hair and face meshes are used; isHomeMesh tests these bits.
        /// </summary>
        [Flags]
        public enum BodyMeshFlag
        {
            Body = 1 << 0,
            Hair = 1 << 1,
            Face = 1 << 2,
        }

        /// <summary>
        /// Besides naming the animation set, this value also steers AvatarWriteDefaultResetter:
        /// only Battle collects nodes to restore.
        /// </summary>
        public enum AnimationMode
        {
            Battle = 0,
            Organization,
            Home,
            Custom_Home,
        }

        public enum AccessoryMode
        {
            Battle = 0,
            Organization,
            Home,
            Other,
        }

        // ========================================

        private BodyMeshFlag meshMode_;
        /// <summary>
        /// Replaced as a whole by setup and by setLoadTarget; neither merges with the previous
        /// value.
        /// </summary>
        private LoadPartsFlag loadPartsMode_;
        private AnimationMode animMode_;
        private AccessoryMode acsMode_;
        private bool isHumanoid_;
        private bool enablePhysics_;
        private bool enableShadow_;
        private bool isHQShadow_;
        private bool enableAutoWink_;
        private bool isDisableMeshUnload_;
        /// <summary>
        /// Set by every case in setup. For a ModelMode the switch does not handle, it stays empty.
        /// </summary>
        private string shaderPrefix_ = string.Empty;
        /// <summary>
        /// Only the two-argument create sets this, and only when the preset includes the Body mesh.
        /// </summary>
        private bool addPhysCol_;

        public AnimationMode AnimMode { get { return animMode_; } }
        public AccessoryMode AcsMode { get { return acsMode_; } }
        public bool IsHumanoid { get { return isHumanoid_; } }
        public bool EnablePhisycs { get { return enablePhysics_; } }
        public bool EnableShadow { get { return enableShadow_; } }
        public bool IsHQShadow { get { return isHQShadow_; } }
        public bool EnableAutoWink { get { return enableAutoWink_; } }
        public string ShaderPrefix { get { return shaderPrefix_; } }
        public bool IsDisableMeshUnload { get { return isDisableMeshUnload_; } }
        public bool AddPhysicsCollision { get { return addPhysCol_; } }

        /// <summary>
        /// True when any bit of checkFlag is set. Example: Custom_Home3 has mesh flags Face only,
        /// so isHomeMesh(Body) is false while isHomeMesh(Body | Face) is true.
        /// </summary>
        public bool isHomeMesh(BodyMeshFlag checkFlag)
        {
            return (meshMode_ & checkFlag) != 0;
        }

        /// <summary>
        /// Same any-bit test as isHomeMesh. Example: the Organization preset omits ArmVer and
        /// LegVer, so isLoad(ArmVer) returns false.
        /// </summary>
        public bool isLoad(LoadPartsFlag checkFlag)
        {
            return (loadPartsMode_ & checkFlag) != 0;
        }

        /// <summary>
        /// Accumulates with &amp;= so every listed field is compared, and the result is true only
        /// if all of them match. The shader prefix strings are compared by value. A null other
        /// throws NullReferenceException.
        /// </summary>
        public bool isEqual(AvatarSetting other)
        {
            var rv = true;
            rv &= meshMode_ == other.meshMode_;
            rv &= loadPartsMode_ == other.loadPartsMode_;
            rv &= animMode_ == other.animMode_;
            rv &= acsMode_ == other.acsMode_;
            rv &= isHumanoid_ == other.isHumanoid_;
            rv &= enablePhysics_ == other.enablePhysics_;
            rv &= enableShadow_ == other.enableShadow_;
            rv &= isHQShadow_ == other.isHQShadow_;
            rv &= enableAutoWink_ == other.enableAutoWink_;
            rv &= shaderPrefix_ == other.shaderPrefix_;
            rv &= isDisableMeshUnload_ == other.isDisableMeshUnload_;
            return rv;
        }

        /// <summary>
        /// Overwrites the whole part set with exactly the flags passed in. It then changes only the
        /// Body mesh bit and leaves Hair and Face as the preset set them.
        /// </summary>
        public void setLoadTarget(
            bool arm,
            bool leg,
            bool armOpt,
            bool legOpt,
            bool armVernier,
            bool legVernier,
            bool longWep,
            bool shortWep,
            bool sp,
            bool accessory
        )
        {
            // Each false argument contributes 0, so calling with all false clears every part flag.
            loadPartsMode_
                = (arm ? LoadPartsFlag.Arm : 0)
                | (leg ? LoadPartsFlag.Leg : 0)
                | (armOpt ? LoadPartsFlag.ArmOpt : 0)
                | (legOpt ? LoadPartsFlag.LegOpt : 0)
                | (armVernier ? LoadPartsFlag.ArmVer : 0)
                | (legVernier ? LoadPartsFlag.LegVer : 0)
                | (longWep ? LoadPartsFlag.LongWep : 0)
                | (shortWep ? LoadPartsFlag.ShortWep : 0)
                | (sp ? LoadPartsFlag.Sp : 0)
                | (accessory ? LoadPartsFlag.Accessory : 0)
                ;

            // Example: on a Home setting (Body|Hair|Face), arm=true leaves Hair|Face. A later call
            // with all arguments false puts Body back, giving Body|Hair|Face.
            if (arm || leg) {
                // 腕足をロードするなら本体をロードしない
                var flag = BodyMeshFlag.Body;
                meshMode_ &= ~flag;
            } else {
                // 常に本体はロードする
                meshMode_ |= BodyMeshFlag.Body;
            }
        }

        // ========================================

        private AvatarSetting()
        {
        }

        /// <summary>
        /// The constructor is private, so every setting starts from a preset in setup.
        /// </summary>
        public static AvatarSetting create(AliceAvatar.ModelMode modelMode)
        {
            var setting = new AvatarSetting();
            setting.setup(modelMode);
            return setting;
        }

        /// <summary>
        /// setup must run first so that isHomeMesh sees the mode's mesh flags. Example: Battle has
        /// no mesh flags, so addPhysCol_ stays false whatever is passed.
        /// </summary>
        public static AvatarSetting create(AliceAvatar.ModelMode modelMode, bool addPhysCol)
        {
            var setting = new AvatarSetting();
            setting.setup(modelMode);
            if (setting.isHomeMesh(AvatarSetting.BodyMeshFlag.Body)) {
                setting.addPhysCol_ = addPhysCol;
            }
            return setting;
        }

        /// <summary>
        /// For a ModelMode with no case, every field except isHQShadow_ keeps its default: zero
        /// flags, false and an empty prefix.
        /// </summary>
        private void setup(AliceAvatar.ModelMode modelMode)
        {
            switch (modelMode){
            case AliceAvatar.ModelMode.Home:
                // Uses the full body, hair and face meshes; accessories are the only separately
                // loaded parts.
                meshMode_ = BodyMeshFlag.Body | BodyMeshFlag.Hair | BodyMeshFlag.Face;
                loadPartsMode_ = LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Home;
                acsMode_ = AccessoryMode.Home;
                isHumanoid_ = true;
                enablePhysics_ = true;
                enableShadow_ = true;
                enableAutoWink_ = true;
                shaderPrefix_ = "Home";
                isDisableMeshUnload_ = false;
                break;

            // Same preset as Home except for the shader prefix.
            case AliceAvatar.ModelMode.NoAlpha_Home:
                meshMode_ = BodyMeshFlag.Body | BodyMeshFlag.Hair | BodyMeshFlag.Face;
                loadPartsMode_ = LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Home;
                acsMode_ = AccessoryMode.Home;
                isHumanoid_ = true;
                enablePhysics_ = true;
                enableShadow_ = true;
                enableAutoWink_ = true;
                shaderPrefix_ = "NoAlpha_Home";
                isDisableMeshUnload_ = false;
                break;

            // No body meshes and every part group. Humanoid, physics, shadow and auto-wink are
            // off, and this is the only preset that sets isDisableMeshUnload_.
            case AliceAvatar.ModelMode.Battle:
                meshMode_ = (BodyMeshFlag)0;
                loadPartsMode_ =
                    LoadPartsFlag.Arm |
                    LoadPartsFlag.Leg |
                    LoadPartsFlag.ArmOpt |
                    LoadPartsFlag.LegOpt |
                    LoadPartsFlag.ArmVer |
                    LoadPartsFlag.LegVer |
                    LoadPartsFlag.LongWep |
                    LoadPartsFlag.ShortWep |
                    LoadPartsFlag.Sp |
                    LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Battle;
                acsMode_ = AccessoryMode.Battle;
                isHumanoid_ = false;
                enablePhysics_ = false;
                enableShadow_ = false;
                enableAutoWink_ = false;
                shaderPrefix_ = "Battle";
                isDisableMeshUnload_ = true;
                break;

            // Like Battle but without ArmVer and LegVer, and with mesh unloading left enabled.
            case AliceAvatar.ModelMode.Organization:
                meshMode_ = (BodyMeshFlag)0;
                loadPartsMode_ =
                    LoadPartsFlag.Arm |
                    LoadPartsFlag.Leg |
                    LoadPartsFlag.ArmOpt |
                    LoadPartsFlag.LegOpt |
                    LoadPartsFlag.LongWep |
                    LoadPartsFlag.ShortWep |
                    LoadPartsFlag.Sp |
                    LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Organization;
                acsMode_ = AccessoryMode.Organization;
                isHumanoid_ = false;
                enablePhysics_ = false;
                enableShadow_ = false;
                enableAutoWink_ = false;
                shaderPrefix_ = "Organization";
                isDisableMeshUnload_ = false;
                break;

            // Hair and face without the body mesh, plus every arm, leg and weapon group and
            // accessories, but not Sp.
            case AliceAvatar.ModelMode.Custom_Home1:
                meshMode_ = BodyMeshFlag.Hair | BodyMeshFlag.Face;
                loadPartsMode_ =
                    LoadPartsFlag.Arm |
                    LoadPartsFlag.Leg |
                    LoadPartsFlag.ArmOpt |
                    LoadPartsFlag.LegOpt |
                    LoadPartsFlag.ArmVer |
                    LoadPartsFlag.LegVer |
                    LoadPartsFlag.LongWep |
                    LoadPartsFlag.ShortWep |
                    LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Custom_Home;
                acsMode_ = AccessoryMode.Home;
                isHumanoid_ = true;
                enablePhysics_ = true;
                enableShadow_ = true;
                enableAutoWink_ = true;
                shaderPrefix_ = "Home";
                isDisableMeshUnload_ = false;
                break;

            // Full body, hair and face meshes with only weapons and accessories as parts.
            case AliceAvatar.ModelMode.Custom_Home2:
                meshMode_ = BodyMeshFlag.Body | BodyMeshFlag.Hair | BodyMeshFlag.Face;
                loadPartsMode_ =
                    LoadPartsFlag.LongWep |
                    LoadPartsFlag.ShortWep |
                    LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Custom_Home;
                acsMode_ = AccessoryMode.Home;
                isHumanoid_ = true;
                enablePhysics_ = true;
                enableShadow_ = true;
                enableAutoWink_ = true;
                shaderPrefix_ = "Home";
                isDisableMeshUnload_ = false;
                break;

            // Face mesh only, with the same part groups as Custom_Home1.
            case AliceAvatar.ModelMode.Custom_Home3:
                meshMode_ = BodyMeshFlag.Face;
                loadPartsMode_ =
                    LoadPartsFlag.Arm |
                    LoadPartsFlag.Leg |
                    LoadPartsFlag.ArmOpt |
                    LoadPartsFlag.LegOpt |
                    LoadPartsFlag.ArmVer |
                    LoadPartsFlag.LegVer |
                    LoadPartsFlag.LongWep |
                    LoadPartsFlag.ShortWep |
                    LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Custom_Home;
                acsMode_ = AccessoryMode.Home;
                isHumanoid_ = true;
                enablePhysics_ = true;
                enableShadow_ = true;
                enableAutoWink_ = true;
                shaderPrefix_ = "Home";
                isDisableMeshUnload_ = false;
                break;
                
            // Body and face without hair, with only weapons and accessories as parts.
            case AliceAvatar.ModelMode.Custom_Home4:
                meshMode_ = BodyMeshFlag.Body | BodyMeshFlag.Face;
                loadPartsMode_ =
                    LoadPartsFlag.LongWep |
                    LoadPartsFlag.ShortWep |
                    LoadPartsFlag.Accessory;
                animMode_ = AnimationMode.Custom_Home;
                acsMode_ = AccessoryMode.Home;
                isHumanoid_ = true;
                enablePhysics_ = true;
                enableShadow_ = true;
                enableAutoWink_ = true;
                shaderPrefix_ = "Home";
                isDisableMeshUnload_ = false;
                break;
            }

            // The high-quality shadow flag is read once, at creation. A later change to the
            // graphics setting does not update existing settings. Example: fps 60 gives true, fps
            // 30 gives false.
            var setting = Singleton<Config.GraphicsSettingRegister>.Instance.Setting;
            isHQShadow_ = setting.fps >= 60;
        }
    }
}
