/*
 * Each method looks up the avatar linked to a handle id with getLinkedAvatarModels and returns
 * quietly when there is none. It then passes one setting (visibility, shadow, attachment, cheek
 * colour, face motion, blinking or animation speed) to the avatar's builder or provider. The
 * null-conditional chains turn the call into a no-op when the builder or provider is missing.
 */
using Scenario.Character;



namespace Scenario
{
	public partial class ScenarioPlayer : ScenarioPlayerBase
	{
		// アバターモデルを表示/非表示にする
		protected void setAvatarActive(uint handleId, bool active)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); if (avatarHandle == null) { return; }
			// Like the other helpers, the call is skipped when AvatarBuilder is null.
			avatarHandle.AvatarBuilder?.setVisible(active, coAuto: true, copyToOriginal: true);
		}
		// アバターモデルの影有効/無効を設定
		protected void setAvatarShadowEnable(uint handleId, bool active)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); if (avatarHandle == null) { return; }
			avatarHandle.AvatarBuilder?.AvatarProvider?.setAvatarShadowEnable(active);
		}

		// 下着など、アバターモデルのアタッチメント表示/非表示にする
		protected void setAvatarAttribute(uint handleId, Avatar.Attribute attribute, bool active)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); if (avatarHandle == null) { return; }
			// This call goes to the handle itself rather than through AvatarBuilder, so a missing
			// builder does not skip it.
			avatarHandle.setAttribute(attribute, active);
		}

		// 頬染め
		protected void setAvatarCheek(uint handleId, float rate)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); if (avatarHandle == null) { return; }
			avatarHandle.AvatarBuilder?.AvatarProvider?.setsCheekColor(rate);
		}

		// 表情モーション再生
		protected void setAvatarFace(uint handleId, string faceId, float trans, float transDuration, float normalizedTime = float.NegativeInfinity)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); if (avatarHandle == null) { return; }
			// A positive duration such as 0.3 cross-fades over that time. Zero, a negative value
			// or NaN fails this comparison and plays the face at once.
			if (0.0f < transDuration)
			{
				avatarHandle.AvatarBuilder?.AvatarProvider?.playAnimCrossFadeFace(faceId, transDuration, normalizedTime);
			}
			else
			{
				avatarHandle.AvatarBuilder?.AvatarProvider?.playAnimFace(faceId, normalizedTime);
			}
		}

		// 表情モーション終了
		protected void stopAvatarFace(uint handleId, float transDuration)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); if (avatarHandle == null) { return; }
			// Same rule as setAvatarFace: only a positive duration fades the face out, anything
			// else stops it immediately.
			if (0.0f < transDuration)
			{
				avatarHandle.AvatarBuilder?.AvatarProvider?.stopAnimCrossFadeFace(transDuration);
			}
			else
			{
				avatarHandle.AvatarBuilder?.AvatarProvider?.stopAnimFace();
			}
		}

		// アバターの瞬き
		protected void setAvatarEnableWink(uint handleId, bool enabled)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); var avatarProvider = avatarHandle?.AvatarBuilder?.AvatarProvider; if (null == avatarProvider) { return; }
			// The provider null check above guarantees that this chain without "?." does not
			// throw.
			avatarHandle.AvatarBuilder.AvatarProvider.EnableWink = enabled;
		}

		// アバターのアニメ速度設定
		protected void setAvatarAnimSpeed(uint handleId, float speed)
		{ var avatarHandle = this.getLinkedAvatarModels(handleId); var avatarProvider = avatarHandle?.AvatarBuilder?.AvatarProvider; if (null == avatarProvider) { return; }
			avatarHandle.AvatarBuilder.AvatarProvider.setAnimSpeed(speed);
		}
	}
}
