// Stand-in for the UI plug-in's TypewriterEffect: writes its label's text out a few characters a
// frame, then shows the next-page icon.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int			charsPerSecond	= 20;

	/// <summary>
	/// Hidden while text is being written, enabled when it is all out.
	/// </summary>
	public UIWidget		NextIcon;

	private UILabel		mLabel;
	private string		mFullText		= string.Empty;
	private float		mShown;
	private bool		mPlaying;
	private bool		mNoIcon;

	private UILabel Label
	{
		get { return mLabel != null ? mLabel : mLabel = GetComponent<UILabel>(); }
	}

	void Update()
	{
		if (!mPlaying)
			return;
		mShown += Time.deltaTime * charsPerSecond;
		if (mShown >= mFullText.Length)
			Finish();
		else
			Label.text = mFullText.Substring(0, (int)mShown);
	}

	public bool IsTextFinished()
	{
		return mShown >= mFullText.Length;
	}

	/// <summary>
	/// Shows the whole text at once. Does nothing once the text is out and not being written.
	/// </summary>
	public void Finish()
	{
		if (!mPlaying && IsTextFinished())
			return;
		mPlaying	= false;
		mShown		= mFullText.Length;
		Label.text	= mFullText;
		if (NextIcon != null)
			NextIcon.enabled = !mNoIcon;
		mNoIcon = false;
	}

	/// <summary>
	/// Takes the label's text as the text to write and empties the label; writing waits for a play.
	/// </summary>
	public void ResetToBeginning()
	{
		mPlaying	= false;
		mFullText	= Label.text;
		mShown		= 0f;
		Label.text	= string.Empty;
		if (NextIcon != null)
			NextIcon.enabled = false;
	}

	public void ResetToBeginningAndPlay()
	{
		ResetToBeginning();
		mPlaying = true;
	}

	/// <summary>
	/// Drops the text being written, even halfway, for the label's new text.
	/// </summary>
	public void OverrideCurrentAndResetToBeginningAndPlay()
	{
		ResetToBeginningAndPlay();
	}

	/// <summary>
	/// The icon stays hidden when the next text is out.
	/// </summary>
	public void DontEnableIconOnNextTextFinish()
	{
		mNoIcon = true;
	}

	/// <summary>
	/// Nothing is left to write; the label is emptied.
	/// </summary>
	public void ResetToEmpty()
	{
		mPlaying	= false;
		mFullText	= string.Empty;
		mShown		= 0f;
		Label.text	= string.Empty;
	}
}
