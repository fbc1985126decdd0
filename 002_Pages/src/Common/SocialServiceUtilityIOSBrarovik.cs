using BestHTTP;
using SocialService;
using UnityEngine;
using UniRx;
using Gen = WebApi.Decoder.Api;

namespace Common
{
    /// <summary>
    /// ソーシャルが使っているクラス
    /// </summary>
    public class SocialServiceUtilityIOSBrarovik : SocialServiceUtility
    {
        /// <summary>
        /// 作成して呼んでくれる？
        /// </summary>
        public SocialServiceUtilityIOSBrarovik()
        {
        }
    }
}
