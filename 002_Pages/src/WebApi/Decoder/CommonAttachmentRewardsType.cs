/*
 * Wraps a decoded array of rewards as a list of CommonAttachmentRewardType.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    public sealed class CommonAttachmentRewardsType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonAttachmentRewardsType(object yaml) : base(yaml)
        {
        }

        public IList<CommonAttachmentRewardType> Value
        {
            get
            {
                // Unlike the sibling list wrappers, a null array yields a null list instead of
                // calling Select on it. Note that AsArrayAny is read twice.
                return AsArrayAny != null ? AsArrayAny.Select(i => i == null ? null : new CommonAttachmentRewardType(i)).ToList() : (IList<CommonAttachmentRewardType>)null;
            }
        }
    }
}
