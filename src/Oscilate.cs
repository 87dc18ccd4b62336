/*
 * Each physics step adds Sin(Time.time * Freq) * Amp to the stored local y, so the height rises
 * and falls; z is forced to 0.
 */
using UnityEngine;

public class Oscilate : MonoBehaviour
{
    public float Freq;
    public float Amp;
    Transform mTransform;
    float mOffset;

    void Start ()
    {
        mTransform = transform;
        mOffset = mTransform.localPosition.y;
    }

    void FixedUpdate ()
    {
        mOffset += Mathf.Sin(Time.time * Freq) * Amp;
        mTransform.localPosition = new Vector3(mTransform.localPosition.x, mOffset, 0f);
    }    
}
