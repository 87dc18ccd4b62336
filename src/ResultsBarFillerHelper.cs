/*
 * After SetTargetScale, grows the y scale from 0 toward the target over the given time. Each
 * frame's increment is recomputed from the time left and the latest deltaTime, and the scale snaps
 * to the target once reached.
 */
using UnityEngine;

public class ResultsBarFillerHelper : MonoBehaviour
{
    float mTargetScale;
    float mScaleStep;
    float mCurrentScale;

    float mTimeLeft;
    bool mScalingFlag;

    public void SetTargetScale(float aTargetScale, float aTargetTime)
    {
        mScalingFlag = true;
        mCurrentScale = 0f;
        mTargetScale = aTargetScale;

        mTimeLeft = aTargetTime;

        CalculateStep();
    }

    void CalculateStep()
    {
        // Example: 0.5 s left at 0.02 s per frame leaves 25 frames, so growing from 0 to 1 adds
        // 0.04 per frame.
        float lIterationsLeft = mTimeLeft / Time.deltaTime;
        mScaleStep = (mTargetScale - mCurrentScale) / lIterationsLeft;

        mTimeLeft -= Time.deltaTime;
    }

    void Update()
    {
        if (mScalingFlag)
        {
            mCurrentScale = mCurrentScale + mScaleStep;
            transform.localScale = new Vector3(1f, mCurrentScale, 1f);

            if (mCurrentScale >= mTargetScale)
            {
                transform.localScale = new Vector3(1f, mTargetScale, 1f);
                mScalingFlag = false;
            }
            else
            {
                CalculateStep();
            }
        }
    }

    void OnDisable()
    {
        mScalingFlag = false;
    }
}
