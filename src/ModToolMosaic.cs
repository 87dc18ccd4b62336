using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolls a staggered grid of icons diagonally: alternate diagonals move in opposite directions,
/// and each time the displacement reaches one diagonal step the cells snap back and sprites shift
/// one cell along their diagonal, so the motion looks endless.
/// </summary>
public class ModToolMosaic : MonoBehaviour {
	public Camera CameraToUse;
	public Vector2 CellSize = Vector2.one;
	public float CellsSpeed = 0.1f;
	public UI2DSprite[] MosaicIcons;
	public Sprite[] SpritesPossible;
	public Sprite[] SpritesRare;
	public Vector2 TimeToChangeDirection_Random = Vector2.one;

	//Private
	private List<Sprite> mSpritesPossibleRandomized;
	private List<Vector2> mMosaicCellPositions;
	private int mColumnsCount;
	private int mHalfColumnsCount;
	private Vector3 mMovementVector_Left;
	private Vector3 mMovementVector_Right;
	private List<Transform> mMosaicCellTransforms;
	private List<UI2DSprite> mMosaicCellSprites;
	private Vector3 mCellsDisplacement;
	private float mCellsDiagonalDistance;
	private float mChangeDirectionTimer;
	private int lRareIndex;
	private bool mChangeDirPending;
	private bool mDirectionFlag_Right;

	private Dictionary<Sprite, int> mSpritesCountDict;

	private void Awake() {
		//Calculate mosaic cells positions
		mMosaicCellPositions = new List<Vector2>();
		// Must run before the icon loop, since the cell count decides how many icons are reused or
		// instantiated.
		CalculateCellsPositions();

		//Instantiate or grab icons
		mMosaicCellTransforms = new List<Transform>();
		mMosaicCellSprites = new List<UI2DSprite>();
		for (int i=0; i<mMosaicCellPositions.Count; i++) {
			//If the icon is already a mosaic cell we don't need to instantiate anything
			if (i < MosaicIcons.Length) {
				MosaicIcons[i].gameObject.SetActive(true);
				MosaicIcons[i].transform.position = mMosaicCellPositions[i];
				MosaicIcons[i].transform.localScale = Vector3.one;

				mMosaicCellTransforms.Add(MosaicIcons[i].transform);
				mMosaicCellSprites.Add(MosaicIcons[i]);
			} 
			//Since there are less icons in mosaic than cells needed, we have to instantiate
			else {
				// Extra cells come from a Resources prefab parented under the first UIRoot; the
				// prefab must carry a UI2DSprite.
				GameObject lNewIcon = Instantiate(Resources.Load("Prefabs/MosaicIcon")) as GameObject;
				lNewIcon.transform.position = mMosaicCellPositions[i];
				lNewIcon.transform.parent = UIRoot.list[0].transform;
				lNewIcon.transform.localScale = Vector3.one;

				mMosaicCellTransforms.Add(lNewIcon.transform);
				mMosaicCellSprites.Add(lNewIcon.GetComponent<UI2DSprite>());
			}
		}

		//Init mosaic sprites
		InitSpritesInDiagonals();

		//Reset displacement and direction stuff
		mCellsDisplacement = Vector3.zero;
		// Direction change timer draws a random time between x and y seconds.
		mChangeDirectionTimer = Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);

		//Reset sprite count dictionary
		mSpritesCountDict = new Dictionary<Sprite, int>();
		for (int i=0; i<SpritesPossible.Length; i++) {
			// Every possible and rare sprite needs a key here; a sprite listed twice across both
			// arrays makes Add throw.
			mSpritesCountDict.Add(SpritesPossible[i], 0);
		}
		for (int i=0; i<SpritesRare.Length; i++) {
			mSpritesCountDict.Add(SpritesRare[i], 0);
		}
	}

	private void Update() {
		//Iterate direction change...
		if (TimeToChangeDirection_Random.y > 0) {
			mChangeDirectionTimer -= Time.deltaTime;
			if (mChangeDirectionTimer <= 0) {
				// The flip is only marked here; it is applied at the next wrap so cells never jump
				// mid-step.
				mChangeDirPending = true;
				mChangeDirectionTimer = Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);
			}
		}

		//Calculate the displacement vector...
		Vector3 lDisplacementThisTime = mDirectionFlag_Right ? mMovementVector_Right * Time.deltaTime * CellsSpeed : mMovementVector_Left * Time.deltaTime * CellsSpeed;
		mCellsDisplacement += lDisplacementThisTime;

		//Perform the circular stuff
		for (int i=0; i<mMosaicCellTransforms.Count; i++) {
			//Move on the right direction
			if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(i)%2 != 0) || (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(i)%2 != 0)) {
				mMosaicCellTransforms[i].position += lDisplacementThisTime;
			} else {//Move on the opposite direction
				mMosaicCellTransforms[i].position -= lDisplacementThisTime;
			}
		}

		//Check if cells are out of bounds and adjust
		CheckFixCellsOutOfBounds();
	}

	private void CalculateCellsPositions() {
		mMosaicCellPositions.Clear();

		mColumnsCount = 0;

		mMovementVector_Left = Vector3.zero;
		mMovementVector_Right = Vector3.zero;

		//Bug prevention
		if (CellSize.x < 0.001f || CellSize.y < 0.001f)
			return;

		//Convert the bottom left corner pixel point to world position
		Vector2 lBottomLeftCorner = CameraToUse.ScreenToWorldPoint(new Vector2(0, CameraToUse.pixelRect.height));
		// Expands the bounds by half a cell so edge cells start just outside the view.
		lBottomLeftCorner += new Vector2(CellSize.x * -0.5f, CellSize.y * 0.5f);	//Padding

		//Get width/height of the "bounds"
		float lWidth = Mathf.Abs(lBottomLeftCorner.x) * 2;
		float lHeight = Mathf.Abs(lBottomLeftCorner.y) * 2;

		//Count how many columns of the grid will fit in the width "boundary"
		Vector2 lBeingChecked = Vector2.zero;
		while(true) {
			mColumnsCount++;
			lBeingChecked += Vector2.right * CellSize.x;

			// Counts one extra column past the width. Example: width 10, cell 1 gives 12 columns.
			if (lBeingChecked.x > lWidth + CellSize.x)
				break;
		}

		// Caps how many new sprites one wrap may bring in.
		mHalfColumnsCount = mColumnsCount/2;

		//Calculate the positions.
		lBeingChecked = Vector2.zero;
		int k = 1;
		while (true) {
			//Iterate the columns and add all those positions...
			for (int i=0; i<mColumnsCount; i++) {
				//Add this one to the result
				mMosaicCellPositions.Add(lBottomLeftCorner + lBeingChecked);

				//Advance X
				lBeingChecked += Vector2.right * CellSize.x;
			}

			//Set to the next row
			lBeingChecked += Vector2.down * CellSize.y;
			//Alternate to centered and non-centered for the next row.
			lBeingChecked.x = (k%2 == 1) ? CellSize.x * 0.5f : 0;

			//Calculate movement vector...
			if (k == 1) {
				// Both vectors are taken from the first row step: left points down to the offset
				// cell, right points from the next cell to it, so they are mirror diagonals.
				mMovementVector_Left = ((lBottomLeftCorner + lBeingChecked) - (lBottomLeftCorner)).normalized;
				mMovementVector_Right = ((lBottomLeftCorner + lBeingChecked) - (lBottomLeftCorner + Vector2.right * CellSize.x)).normalized;
			}

			k++;
			if (lBeingChecked.y < -lHeight - CellSize.y)
				break;
		}

		// Distance from cell 0 to the first cell of the second row, i.e. one diagonal step;
		// wrapping uses it as the period.
		mCellsDiagonalDistance = Vector3.Distance(mMosaicCellPositions[0], mMosaicCellPositions[mColumnsCount]);
	}

	/// <summary>
	/// Calculates the new sprites. Rare sprite first (if needed), then the possible ones up to a limit.
	/// </summary>
	/// <returns>The new sprites for border.</returns>
	private List<Sprite> CalculateNewSpritesForBorder() {
		List<Sprite> lResult = null;

		//Count sprites in icons
		for (int i=0; i<SpritesPossible.Length; i++) {
			mSpritesCountDict[SpritesPossible[i]] = 0;
		}
		for (int i=0; i<SpritesRare.Length; i++) {
			mSpritesCountDict[SpritesRare[i]] = 0;
		}
		// About 40% of wraps try to add the current rare sprite, and only when none is on screen.
		bool lPickingRare = (Random.value < 0.4f);
		for (int i=0; i<mMosaicCellSprites.Count; i++) {
			// Any cell sprite not in either array would throw here, so cells must only ever hold
			// listed sprites.
			mSpritesCountDict[mMosaicCellSprites[i].sprite2D]++;
		}

		//What sprite do we need?...
		if (lPickingRare && mSpritesCountDict[SpritesRare[lRareIndex]] == 0) {
			if (lResult == null) lResult = new List<Sprite>();
			lResult.Add(SpritesRare[lRareIndex]);

			//Advance
			lRareIndex++;
			if (lRareIndex >= SpritesRare.Length)
				lRareIndex = 0;
		}

		//Set one row of possible sprites...
		for (int j=0; j<SpritesPossible.Length; j++) {
			int lAmountInStage = mSpritesCountDict[SpritesPossible[j]];

			//Now let's check all possible sprites and choose one of the rarest
			//If there are less than 4, add it up to three times
			if (lAmountInStage <= 3) {
				//Pending sprites while this threshold is true and limited to half row at once
				if (lResult == null) lResult = new List<Sprite>();
				lResult.Add(SpritesPossible[j]);
				if (lResult.Count >= mHalfColumnsCount)
					break;

				//Pending sprites while this threshold is true and limited to half row at once
				lResult.Add(SpritesPossible[j]);
				if (lResult.Count >= mHalfColumnsCount)
					break;

				//Do it again.
				lResult.Add(SpritesPossible[j]);
				if (lResult.Count >= mHalfColumnsCount)
					break;
			}
			//If there are less than 7, add it up to two times
			else if (lAmountInStage <= 6) {
				//Pending sprites while this threshold is true and limited to half row at once
				if (lResult == null) lResult = new List<Sprite>();
				lResult.Add(SpritesPossible[j]);
				if (lResult.Count >= mHalfColumnsCount)
					break;

				//Pending sprites while this threshold is true and limited to half row at once
				lResult.Add(SpritesPossible[j]);
				if (lResult.Count >= mHalfColumnsCount)
					break;
			}
			//If there are less than 11, add it once
			else if (lAmountInStage <= 10) {
				//Pending sprites while this threshold is true and limited to half row at once
				if (lResult == null) lResult = new List<Sprite>();
				lResult.Add(SpritesPossible[j]);
				if (lResult.Count >= mHalfColumnsCount)
					break;
			}
		}

		// Returns null when nothing qualifies; callers must treat null as no new sprites.
		return lResult;
	}

	private void CheckFixCellsOutOfBounds() {
		// Wrapping shifts cells back one diagonal step, so positions stay bounded however long it
		// runs.
		if (mCellsDisplacement.magnitude >= mCellsDiagonalDistance) {
			Vector3 lDisplacementThatExceed = mDirectionFlag_Right ? mMovementVector_Right * mCellsDiagonalDistance : mMovementVector_Left * mCellsDiagonalDistance;
			mCellsDisplacement -= lDisplacementThatExceed;

			//First fix all the locations
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Move on the right direction
				if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(i)%2 != 0) || (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(i)%2 != 0)) {
					mMosaicCellTransforms[i].position = mDirectionFlag_Right ? mMosaicCellTransforms[i].position - mMovementVector_Right * mCellsDiagonalDistance : mMosaicCellTransforms[i].position - mMovementVector_Left * mCellsDiagonalDistance;
				} else {//Move on the opposite direction
					mMosaicCellTransforms[i].position = mDirectionFlag_Right ? mMosaicCellTransforms[i].position + mMovementVector_Right * mCellsDiagonalDistance : mMosaicCellTransforms[i].position + mMovementVector_Left * mCellsDiagonalDistance;
				}
			}

			//Fix sprites, too...
			FixMosaicSprites();

			//Check if we changed the direction...
			if (mChangeDirPending) {
				// A direction flip resets every cell to its grid position, since the diagonal
				// parity changes with direction.
				mCellsDisplacement = Vector3.zero;
				mChangeDirPending = false;
				mDirectionFlag_Right = !mDirectionFlag_Right;

				//Reset positions of icons
				for (int i=0; i<mMosaicCellTransforms.Count; i++) {
					mMosaicCellTransforms[i].position = mMosaicCellPositions[i];
				}
			}
		}
	}

	private void FixMosaicSprites() {
		//Get new sprites from generator...
		List<Sprite> lNewSprites = CalculateNewSpritesForBorder();
		//Random order
		if (lNewSprites != null && lNewSprites.Count > 0) {
			int n = lNewSprites.Count;
			// Fisher–Yates shuffle so new sprites enter in random order.
			while (n > 1) {
				n--;
				int k = Random.Range(0, n + 1);
				Sprite value = lNewSprites[k];
				lNewSprites[k] = lNewSprites[n];
				lNewSprites[n] = value;
			}
		}

		//Fix specific sprites (the ones moved to the other border before)
		List<int> lIndexesToChange = new List<int>();
		List<Sprite> lSpritesOfOtherBorder = new List<Sprite>();

		//First...
		if (mDirectionFlag_Right) {
			//We update all the sprites which are in a position higher than zero, then the others...
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Moving on the right
				if (GetDiagonalForCellIndex_Right(i)%2 != 0) {
					int lDelta = ((i/mColumnsCount)%2 == 1) ? mColumnsCount - 1 : mColumnsCount;

					//The cell is on the border: take the sprite of the last cell on the same diagonal
					if (i - lDelta < 0) {
						//Find neighbour out of bounds...
						int lCheckingIndex = i;
						lDelta = 0;
						do {
							if ((lCheckingIndex / mColumnsCount) % 2 == 1) {
								lDelta = mColumnsCount;
							} else {
								lDelta = mColumnsCount - 1;
							}

							lCheckingIndex += lDelta;
						} while(lCheckingIndex < mMosaicCellSprites.Count && GetDiagonalForCellIndex_Right(i) == GetDiagonalForCellIndex_Right(lCheckingIndex));

						//Now "go back" one neighbour to pick the needed sprite...
						lCheckingIndex -= lDelta;

						if(lCheckingIndex < mMosaicCellSprites.Count) {
							lIndexesToChange.Add(i);
							lSpritesOfOtherBorder.Add(mMosaicCellSprites[lCheckingIndex].sprite2D);
						}
					}
				}
			}
			// Walks backwards so each cell copies its predecessor before that predecessor is
			// overwritten.
			for (int i=mMosaicCellTransforms.Count-1; i>=0; i--) {
				//Moving on the right
				if (GetDiagonalForCellIndex_Right(i)%2 != 0) {
					int lNeededIndex = i - (((i/mColumnsCount)%2 == 1) ? mColumnsCount - 1 : mColumnsCount);

					//Check if the cell is out of bounds...
					if (lNeededIndex >= 0) {
						mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[lNeededIndex].sprite2D;
					}
				}
			}

			//Now, update the border of the moving diagonals...
			for (int i=0; i<lIndexesToChange.Count; i++) {
				//Set the row from the resource...
				if (lNewSprites != null && lNewSprites.Count > 0) {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lNewSprites[0];
					lNewSprites.RemoveAt(0);
				} else {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lSpritesOfOtherBorder[i];
				}
			}

			lIndexesToChange.Clear();
			lSpritesOfOtherBorder.Clear();

			//Now fix the non-moving diagonals...
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Non-moving
				if (GetDiagonalForCellIndex_Right(i)%2 == 0) {
					// Even diagonals shift the other way, taking the next cell's sprite; cells
					// with no next cell are refilled as the border.
					int lNeededIndex = i + (((i/mColumnsCount)%2 == 1 || i%mColumnsCount == 0) ? mColumnsCount : mColumnsCount - 1);

					//Fix sprite of this cell, which is the item on the opposite side of the mosaic, on the same diagonal.
					if (lNeededIndex > mMosaicCellSprites.Count - 1) {
						//Find neighbour out of bounds...
						int lCheckingIndex = i;
						int lDelta = 0;
						do {
							if ((lCheckingIndex / mColumnsCount) % 2 == 1) {
								lDelta = mColumnsCount - 1;
							} else {
								lDelta = mColumnsCount;
							}

							lCheckingIndex -= lDelta;
						} while(lCheckingIndex >= 0 && GetDiagonalForCellIndex_Right(i) == GetDiagonalForCellIndex_Right(lCheckingIndex));

						//Now "go back" one neighbour to pick the needed sprite...
						lCheckingIndex += lDelta;

						if(lCheckingIndex < mMosaicCellSprites.Count) {
							lIndexesToChange.Add(i);
							lSpritesOfOtherBorder.Add(mMosaicCellSprites[lCheckingIndex].sprite2D);
						}
					}
				}
			}
			// Goes forwards here because the source cell lies ahead and is still unchanged.
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Non-moving
				if (GetDiagonalForCellIndex_Right(i)%2 == 0) {
					int lNeededIndex = i + ((((i/mColumnsCount)%2 == 1)) ? mColumnsCount : mColumnsCount - 1);

					//Check if the cell is out of bounds...
					if (lNeededIndex < mMosaicCellSprites.Count) {
						mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[lNeededIndex].sprite2D;
					}
				}
			}

			//Now, update the not moving diagonal...
			for (int i=0; i<lIndexesToChange.Count; i++) {
				//Set the row from the resource...
				if (lNewSprites != null && lNewSprites.Count > 0) {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lNewSprites[0];
					lNewSprites.RemoveAt(0);
				} else {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lSpritesOfOtherBorder[i];
				}
			}
		}
		//Now do the other direction...
		else {
			//We update all the sprites which are in a position higher than zero, then the others...
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Moving on the left
				if (GetDiagonalForCellIndex_Left(i)%2 != 0) {
					int lDelta = ((i/mColumnsCount)%2 == 1) ? mColumnsCount : mColumnsCount + 1;

					//The cell is on the border: take the sprite of the last cell on the same diagonal
					if (i - lDelta < 0) {
						//Find neighbour out of bounds...
						int lCheckingIndex = i;
						lDelta = 0;
						do {
							if ((lCheckingIndex / mColumnsCount) % 2 == 1) {
								lDelta = mColumnsCount + 1;
							} else {
								lDelta = mColumnsCount;
							}

							lCheckingIndex += lDelta;
						} while(lCheckingIndex < mMosaicCellSprites.Count && GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(lCheckingIndex));

						//Now "go back" one neighbour to pick the needed sprite...
						lCheckingIndex -= lDelta;

						if(lCheckingIndex < mMosaicCellSprites.Count) {
							lIndexesToChange.Add(i);
							lSpritesOfOtherBorder.Add(mMosaicCellSprites[lCheckingIndex].sprite2D);
						}
					}
				}
			}
			for (int i=mMosaicCellTransforms.Count-1; i>=0; i--) {
				//Moving on the left
				if (GetDiagonalForCellIndex_Left(i)%2 != 0) {
					int lNeededIndex = i - (((i/mColumnsCount)%2 == 1) ? mColumnsCount : mColumnsCount + 1);

					//Check if the cell is out of bounds...
					if (lNeededIndex >= 0) {
						mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[lNeededIndex].sprite2D;
					}
				}
			}

			//Now, update the border of the moving diagonals...
			for (int i=0; i<lIndexesToChange.Count; i++) {
				//Set the row from the resource...
				if (lNewSprites != null && lNewSprites.Count > 0) {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lNewSprites[0];
					lNewSprites.RemoveAt(0);
				} else {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lSpritesOfOtherBorder[i];
				}
			}

			lIndexesToChange.Clear();
			lSpritesOfOtherBorder.Clear();

			//Now fix the non-moving diagonals...
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Non-moving
				if (GetDiagonalForCellIndex_Left(i)%2 == 0) {
					int lNeededIndex = i + (((i/mColumnsCount)%2 == 1 || i%mColumnsCount == 0) ? mColumnsCount + 1 : mColumnsCount);

					//Fix sprite of this cell, which is the item on the opposite side of the mosaic, on the same diagonal.
					if (lNeededIndex > mMosaicCellSprites.Count - 1) {
						//Find neighbour out of bounds...
						int lCheckingIndex = i;
						int lDelta = 0;
						do {
							if ((lCheckingIndex / mColumnsCount) % 2 == 1) {
								lDelta = mColumnsCount;
							} else {
								lDelta = mColumnsCount + 1;
							}

							lCheckingIndex -= lDelta;
						} while(lCheckingIndex >= 0 && GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(lCheckingIndex));

						//Now "go back" one neighbour to pick the needed sprite...
						lCheckingIndex += lDelta;

						if(lCheckingIndex < mMosaicCellSprites.Count) {
							lIndexesToChange.Add(i);
							lSpritesOfOtherBorder.Add(mMosaicCellSprites[lCheckingIndex].sprite2D);
						}
					}
				}
			}
			for (int i=0; i<mMosaicCellTransforms.Count; i++) {
				//Non-moving
				if (GetDiagonalForCellIndex_Left(i)%2 == 0) {
					int lNeededIndex = i + ((((i/mColumnsCount)%2 == 1)) ? mColumnsCount + 1 : mColumnsCount);

					//Check if the cell is out of bounds...
					if (lNeededIndex < mMosaicCellSprites.Count) {
						mMosaicCellSprites[i].sprite2D = mMosaicCellSprites[lNeededIndex].sprite2D;
					}
				}
			}

			//Now, update the not moving diagonal...
			for (int i=0; i<lIndexesToChange.Count; i++) {
				//Set the row from the resource...
				if (lNewSprites != null && lNewSprites.Count > 0) {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lNewSprites[0];
					lNewSprites.RemoveAt(0);
				} else {
					mMosaicCellSprites[lIndexesToChange[i]].sprite2D = lSpritesOfOtherBorder[i];
				}
			}
		}
	}

	private int GetDiagonalForCellIndex_Left(int aIndex) {
		int lCheckingIndex = aIndex;

		// Walks up the diagonal until the top row or a left-edge corner; results below the columns
		// count are top-row indices, corner hits return a non-positive count so every diagonal
		// gets a distinct id.
		while(lCheckingIndex >= mColumnsCount) {
			//Move upwards
			if ((lCheckingIndex)%(mColumnsCount*2) == 0) {	//Is a corner from the border, count to determine diagonal...
				int lCorner = lCheckingIndex;
				int lUpwardsCounter = 0;
				while(lCorner > 0) {
					lCorner -= mColumnsCount * 2;
					lUpwardsCounter++;
				}
				lCheckingIndex = -lUpwardsCounter;

				//We finished! (reached a corner of the mosaic)
				break;
			} else if ((lCheckingIndex/mColumnsCount)%2 == 1) {		//Odd
				lCheckingIndex -= mColumnsCount;
			} else {												//Even
				lCheckingIndex -= mColumnsCount + 1;
			}
		}

		return lCheckingIndex;
	}

	private int GetDiagonalForCellIndex_Right(int aIndex) {
		int lCheckingIndex = aIndex;

		while(lCheckingIndex >= mColumnsCount) {
			//Move upwards
			if (lCheckingIndex%(mColumnsCount*2) == mColumnsCount*2 - 1) {	//Is a corner from the border, count to determine diagonal...
				int lCorner = lCheckingIndex;
				int lUpwardsCounter = 0;
				while(lCorner > -1) {
					lCorner -= mColumnsCount * 2;
					lUpwardsCounter++;
				}
				lCheckingIndex = mColumnsCount + lUpwardsCounter - 1;

				//We finished! (reached a corner of the mosaic)
				break;
			} else if ((lCheckingIndex/mColumnsCount)%2 == 1) {				//Odd
				lCheckingIndex -= mColumnsCount - 1;
			} else {														//Even
				lCheckingIndex -= mColumnsCount;
			}
		}

		return lCheckingIndex;
	}

	private void InitSpritesInDiagonals() {
		//Randomize sprites source...
		List<Sprite> lShuffledSprites = new List<Sprite>(SpritesPossible);
		int n = lShuffledSprites.Count;
		while (n > 1) {
			n--;
			int k = Random.Range(0, n + 1);
			Sprite value = lShuffledSprites[k];
			lShuffledSprites[k] = lShuffledSprites[n];
			lShuffledSprites[n] = value;
		}
		mSpritesPossibleRandomized = new List<Sprite>(lShuffledSprites);

		//Now init the diagonals side by side...
		List<int> lCheckedIndexes = new List<int>();

		// Odd and even diagonals draw from separate halves of the shuffled sprites so neighbouring
		// lanes differ; with fewer than two possible sprites lHalfCount is 0 and indexing fails.
		int lHalfCount = mSpritesPossibleRandomized.Count / 2;
		int lFirst = 0;
		int lSecond = lHalfCount;
		for (int i=0; i<mMosaicCellSprites.Count; i++) {
			//First...
			int lCheckingIndex = i;
			int lIterator = 0;
			do {
				// Cells already filled through an earlier diagonal walk are skipped so each cell
				// is set once.
				if (!lCheckedIndexes.Contains(lCheckingIndex)) {
					//Getting the first sprite for a diagonal
					if (GetDiagonalForCellIndex_Left(lCheckingIndex)%2 != 0) {
						mMosaicCellSprites[lCheckingIndex].sprite2D = mSpritesPossibleRandomized[lFirst];

						lFirst++;
						if (lFirst >= lHalfCount)
							lFirst = 0;
					} 

					//Getting first sprite for the other diagonal and moving one step towards next iteration
					else {
						mMosaicCellSprites[lCheckingIndex].sprite2D = mSpritesPossibleRandomized[lSecond];

						lSecond++;
						if (lSecond >= mSpritesPossibleRandomized.Count)
							lSecond = lHalfCount;
					}

					//Mark as checked...
					lCheckedIndexes.Add(lCheckingIndex);
				}
				
				//Choose the following item on the diagonal based on particular vertical/horizontal movements.
				//Odd row = deltaY - 1			//Even row = deltaY + 0		//COMPENSATION: when moving to rows which were so far not centered and TURN to centered, add one.
				if ((lCheckingIndex/mColumnsCount)%2 == 1) {	//Odd
					lIterator = mColumnsCount + 1;
				} else {										//Even
					lIterator = mColumnsCount;
				}

				lCheckingIndex += lIterator;
			} while(lCheckingIndex < mMosaicCellSprites.Count && GetDiagonalForCellIndex_Left(i) == GetDiagonalForCellIndex_Left(lCheckingIndex));
		}
	}
}
