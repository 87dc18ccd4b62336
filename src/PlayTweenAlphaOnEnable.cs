/*
 * Restarts the sibling TweenAlpha from its beginning every time this object is enabled.
 */
using UnityEngine;

public class PlayTweenAlphaOnEnable : MonoBehaviour
{
    TweenAlpha mTweenAlpha;

    void Awake()
    {
        mTweenAlpha = GetComponent<TweenAlpha>();
    }

    void OnEnable()
    {
        mTweenAlpha.ResetAndPlayForward();
    }
}
