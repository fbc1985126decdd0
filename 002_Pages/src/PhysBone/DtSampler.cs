/*
 * Smooths frame time: the first sample is reported directly, then Value becomes the mean of each
 * full batch of sampleNum samples and holds between batches.
 */
using PhysBone.Data;



namespace PhysBone
{
    public class DtSampler
    {
        bool isFirst = true;
        int cnt_;
        float total_;
        int sampleNum_;

        public DtSampler(int sampleNum) {
            sampleNum_ = sampleNum;
        }

        public float Value { private set; get; }

        public void addSample(float dt)
        {
            cnt_ ++;
            total_ += dt;

            if(isFirst) {
                Value = dt;
                isFirst = false;
            } else if(cnt_ == sampleNum_) {
                Value = total_ / sampleNum_;
                cnt_ = 0;
                total_ = 0;
            }
        }
    }
}
