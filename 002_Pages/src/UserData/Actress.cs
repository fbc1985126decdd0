/*
 * Holds an owned actress's id with its AP and LP values. An instance is built either from raw
 * values or from a decoded server record, and the two setters update it afterwards.
 */
using WebApi.Decoder;
using PMath;

namespace UserData
{
    /// <summary>
    /// 所持アクトレスクラス
    /// </summary>
    public class Actress
        : BaseWithId
    {
        /// <summary>
        /// ゲッターでアクセスしてください
        /// </summary>
        public long AP { get; private set; }
        /// <summary>
        /// ゲッターでアクセスしてください
        /// </summary>
        public long LP { get; private set; }

        /// <param name="id">ID</param>
        public Actress(uint id, long ap, long lp)
            : base(id)
        {
            this.AP = ap;
            this.LP = lp;
        }

        /// <summary>
        /// The id goes through StrId.cnv, so an actress id of "none", or the hash of "none",
        /// becomes 0.
        /// </summary>
        public Actress(CommonActressType prm)
            : base(StrId.cnv(prm.ActressId))
        {
            this.AP = prm.ActressPoint;
            this.LP = prm.LovePoint.Value;
        }

        /// <summary>
        /// AP更新
        /// </summary>
        public void setAP(long ap)
        {
            this.AP = ap;
        }

        /// <summary>
        /// LP更新
        /// </summary>
        public void setLP(long lp)
        {
            this.LP = lp;
        }
    }
}
