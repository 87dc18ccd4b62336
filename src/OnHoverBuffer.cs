/*
 * Buffers hover-on and hover-off requests and forwards them to the player once per frame in
 * LateUpdate. SetHoverObject keeps the latest request of each kind, and LateUpdate sends the off
 * request before the on one. A request that repeats the previous one of its kind within a frame is
 * dropped. SetPlayer must run before a valid request reaches LateUpdate.
 */
using UnityEngine;

/// This class exists to work around hovers not
/// being cleared out of the scene
public class OnHoverBuffer : MonoBehaviour {
    
    struct OnHoverCall {
        private int mFrame;

        public string mClientId, mHoverObject;
        public bool mIsHoverOver;

        public OnHoverCall(string aClientId, string aHoverObject, bool aIsHoverOver) {
            mFrame = Time.frameCount;
            mClientId = aClientId; mHoverObject = aHoverObject; mIsHoverOver = aIsHoverOver;
        }

        /// <summary>
        /// Sends when more than one frame separates the calls or any field differs; identical calls
        /// at frames 10 and 11 are dropped, at 10 and 12 sent.
        /// </summary>
        public bool Supersedes(OnHoverCall other) {
            if(mFrame - other.mFrame> 1) return true;
            return mHoverObject != other.mHoverObject 
                || mIsHoverOver != other.mIsHoverOver 
                || mClientId != other.mClientId;
        }

        /// <summary>
        /// Invalidate nulls the object, so a drained slot stays invalid until the next request.
        /// </summary>
        public bool Valid() {
            return mHoverObject != null;
        }

        public void Invalidate() {
            mFrame = -1;
            mClientId = null; mHoverObject = null;
            mIsHoverOver = false;
        }
    }

    OnlinePlayer mPlayer;

    OnHoverCall mLastCallOn, mNextCallOn, mLastCallOff, mNextCallOff;

    public OnHoverBuffer() {}

    public void SetPlayer(OnlinePlayer aPlayer) {
        mPlayer = aPlayer;
    }

    /// <summary>
    /// A later request of the same kind in one frame overwrites the earlier one.
    /// </summary>
    public void SetHoverObject(string aClientId, string aGameObjectName, bool aIsHoverOver) {
        if(aIsHoverOver) {
            mNextCallOn = new OnHoverCall(aClientId, aGameObjectName, aIsHoverOver);
        } else {
            mNextCallOff = new OnHoverCall(aClientId, aGameObjectName, aIsHoverOver);
        }
    }

    private void CallIfShould(ref OnHoverCall last, ref OnHoverCall next) {
        if(next.Valid()) {
            if(next.Supersedes(last)) {
                mPlayer.SendHoverState(next.mClientId, next.mHoverObject, next.mIsHoverOver);
            }
            // Last is updated even when nothing was sent, so a request repeated every frame stays
            // suppressed.
            last = next;
            next.Invalidate();
        }
    }

    void LateUpdate() {
        CallIfShould(ref mLastCallOff, ref mNextCallOff);
        CallIfShould(ref mLastCallOn, ref mNextCallOn);
    }
}
