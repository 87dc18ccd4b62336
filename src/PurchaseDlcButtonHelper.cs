/*
 * Deactivates itself at Start when CheckDlcWrapper reports the DLC installed, which also stops
 * Update. Otherwise its sprite copies UiWidgetToCopyAlpha's alpha each frame, and its collider is
 * enabled only while that alpha is fully 1. GoToUrl opens a fixed store page.
 */
using UnityEngine;

public class PurchaseDlcButtonHelper : MonoBehaviour
{
    public UIWidget UiWidgetToCopyAlpha;
    Collider mCollider;
    UI2DSprite mSprite;

    void Start ()
    {
        if (CheckDlcWrapper.HasDlcInstalled_ST())
        {
            gameObject.SetActive(false);
            return;
        }
        mCollider = GetComponent<Collider>();
        mSprite = GetComponent<UI2DSprite>();
        mCollider.enabled = false;
    }

    void Update ()
    {
        mSprite.alpha = UiWidgetToCopyAlpha.alpha;

        if (!mCollider.enabled)
        {
            if (mSprite.alpha >= 1f)
            {
                mCollider.enabled = true;
            }
        }
        else
        {
            if (mSprite.alpha < 1f)
            {
                mCollider.enabled = false;
            }
        }
    }

    public void GoToUrl()
    {
        Application.OpenURL("https://store.steampowered.com/app/958370/Monster_Prom_Second_Term/");
    }
}
