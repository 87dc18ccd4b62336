/*
 * Moves the object's local y at MoveSpeed units per second while its world y stays strictly
 * between -10 and 10, and forces local z to 0. Once the object leaves that band it stops for good.
 * On enable it can either take the current height as the new start or go back to the height
 * recorded at Start.
 */
using UnityEngine;

public class MoveVertical : MonoBehaviour
{
    public float MoveSpeed;
    public bool ResetOnEnable;
    public bool FullResetOnEnable;

    Transform mTransform;
    float mOffset;
    float mOriginalOffset;

    void Start()
    {
        mTransform = transform;
        mOffset = mTransform.localPosition.y;
        mOriginalOffset = mOffset;
    }

    void Update()
    {
        if (mTransform.position.y > -10f && mTransform.position.y < 10f)
        {
            mOffset += Time.deltaTime * MoveSpeed;
            mTransform.localPosition = new Vector3(mTransform.localPosition.x, mOffset, 0f);
        }
    }

    void OnEnable()
    {
        if (FullResetOnEnable)
        {
            mTransform = transform;
            mOffset = mTransform.localPosition.y;
            mOriginalOffset = mOffset;
        }
        else if (ResetOnEnable)
        {
            mOffset = mOriginalOffset;
            // On the first activation OnEnable runs before Start, so the transform may not be
            // cached yet.
            if (mTransform != null)
                mTransform.localPosition = new Vector3(mTransform.localPosition.x, mOffset, 0f);
        }
    }
}
