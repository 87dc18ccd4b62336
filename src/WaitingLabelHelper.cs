/*
 * Animates trailing dots on the label, cycling one, two, three, then none, one step roughly every
 * quarter second. The timer is zeroed on each step, so any overshoot past 0.25 seconds is dropped.
 */
using UnityEngine;

public class WaitingLabelHelper : MonoBehaviour {

	private UILabel mThisLabel;
	private float mTimer;
	private int mDotCount;

	// Use this for initialization
	void Awake () {
		mThisLabel=GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		mTimer+=Time.deltaTime;
		if(mTimer>0.25f)
		{
			mTimer=0;
			mDotCount++;
			if(mDotCount>3)
			{
				mDotCount=0;
			}
			// Every period in the label is removed before the new dots are appended, not just the
			// trailing ones.
			mThisLabel.text=mThisLabel.text.Replace(".",string.Empty);
			string val=string.Empty;
			for(int i=0;i<mDotCount;i++)
			{
				val+=".";
			}
			if(val!=string.Empty)
			{
				mThisLabel.text=mThisLabel.text+val;
			}
		}
	}
}
