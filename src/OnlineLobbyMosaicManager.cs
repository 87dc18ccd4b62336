/*
 * Builds a full-screen grid of sprite cells in staggered rows and slides alternating diagonals of
 * it in opposite directions, so neighbouring strips scroll past each other. Awake lays out the
 * grid, reuses or creates the cell widgets and seeds sprites so that neighbouring diagonals draw
 * from different halves of a shuffled list. Each Update moves every cell by a shared displacement.
 * Once that displacement reaches one diagonal step, the cells snap back and sprites shift one cell
 * along each diagonal, with fresh or wrapped-around sprites filling the emptied ends. The
 * direction flips only at those snaps, and Update also leaves the lobby once workshop mod content
 * is detected.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlineLobbyMosaicManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static OnlineLobbyMosaicManager Instance;

    public Camera CameraToUse;
    /// <summary>
    /// World-space size of one cell. If either component is below 0.001, CalculateCellsPositions
    /// aborts and the grid stays empty.
    /// </summary>
    public Vector2 CellSize = Vector2.one;

    /// <summary>
    /// Ordinary sprite pool. Every sprite shown on a cell must come from this array or SpritesRare,
    /// because CalculateNewSpritesForBorder looks up each cell's sprite in mSpritesCountDict.
    /// </summary>
    public Sprite[] SpritesPossible;
    /// <summary>
    /// Rare sprites are offered one at a time, in array order. This array is indexed whenever the
    /// 40% roll in CalculateNewSpritesForBorder succeeds, so it needs at least one entry.
    /// </summary>
    public Sprite[] SpritesRare;
    /// <summary>
    /// Preassigned widgets reused for the first cells. Any cells beyond its length are instantiated
    /// from the MosaicIcon prefab.
    /// </summary>
    public UI2DSprite[] MosaicIcons;

    /// <summary>
    /// World units per second along the current diagonal direction.
    /// </summary>
    public float CellsSpeed = 0.1f;

    /// <summary>
    /// Minimum (x) and maximum (y) seconds between direction-change requests. A y of 0 or less
    /// disables direction changes.
    /// </summary>
    public Vector2 TimeToChangeDirection_Random = Vector2.one;

    /// <summary>
    /// Shuffled copy of SpritesPossible, used only by the initial seeding.
    /// </summary>
    List<Sprite> mSpritesPossibleRandomized;

    /// <summary>
    /// Unit vector from cell 0 down-right to the first cell of row 1. This is the direction of the
    /// 'Left' diagonals.
    /// </summary>
    Vector3 mMovementVector_Left;
    /// <summary>
    /// Unit vector from cell 1 down-left to the first cell of row 1. This is the direction of the
    /// 'Right' diagonals.
    /// </summary>
    Vector3 mMovementVector_Right;

    /// <summary>
    /// Grid positions in row-major order: index i is row i / mColumnsCount and column i %
    /// mColumnsCount. Zero-based odd rows sit half a cell to the right, and every neighbour-step
    /// rule in this class relies on that layout.
    /// </summary>
    List<Vector2> mMosaicCellPositions;
    int mColumnsCount;
    /// <summary>
    /// Caps how many fresh sprites CalculateNewSpritesForBorder gathers.
    /// </summary>
    int mHalfColumnsCount;
    /// <summary>
    /// Parallel to mMosaicCellPositions: entry i here and in mMosaicCellSprites belong to cell i.
    /// </summary>
    List<Transform> mMosaicCellTransforms;
    List<UI2DSprite> mMosaicCellSprites;

    /// <summary>
    /// Movement accumulated since the last snap. It always lies along the current direction vector,
    /// so its magnitude measures progress toward one diagonal step.
    /// </summary>
    Vector3 mCellsDisplacement;
    /// <summary>
    /// Distance from cell 0 to cell mColumnsCount, which is one step along either diagonal.
    /// Example: CellSize (1,1) gives sqrt(0.5² + 1²) ≈ 1.118.
    /// </summary>
    float mCellsDiagonalDistance;

    float mChangeDirectionTimer;
    /// <summary>
    /// Index into SpritesRare of the next rare sprite to offer. It advances cyclically, and only
    /// when a rare sprite is actually used.
    /// </summary>
    int lRareIndex;
    /// <summary>
    /// Set by the timer in Update but acted on only at the next snap, so the grid turns while its
    /// cells are aligned.
    /// </summary>
    bool mChangeDirPending;
    /// <summary>
    /// False moves along mMovementVector_Left and true along mMovementVector_Right. It starts
    /// false.
    /// </summary>
    bool mDirectionFlag_Right;

    /// <summary>
    /// Per-sprite occurrence counts over all cells, rebuilt on every CalculateNewSpritesForBorder
    /// call.
    /// </summary>
    Dictionary<Sprite, int> mSpritesCountDict;    

    /// <summary>
    /// Counts down to the next workshop-mod check. Once it is parked below -10, the checks stop for
    /// good.
    /// </summary>
    float mCheckModsTimer = 1f;

    void Awake()
    {
        Instance = this;

        mMosaicCellPositions = new List<Vector2>();
        // Must run first, because it fills mMosaicCellPositions and sets mColumnsCount, which the
        // cell loop and InitSpritesInDiagonals depend on.
        CalculateCellsPositions();

        mMosaicCellTransforms = new List<Transform>();
        mMosaicCellSprites = new List<UI2DSprite>();

        for (int lCellIter = 0; lCellIter < mMosaicCellPositions.Count; lCellIter++)
        {
            // Extra MosaicIcons beyond the cell count are left untouched.
            if (lCellIter < MosaicIcons.Length)
            {
                MosaicIcons[lCellIter].gameObject.SetActive(true);
                MosaicIcons[lCellIter].transform.position = mMosaicCellPositions[lCellIter];
                MosaicIcons[lCellIter].transform.localScale = Vector3.one;
                mMosaicCellTransforms.Add(MosaicIcons[lCellIter].transform);
                mMosaicCellSprites.Add(MosaicIcons[lCellIter]);
            }
            else
            {                
                GameObject lGo = Instantiate(Resources.Load("Prefabs/MosaicIcon")) as GameObject;
                // The position is set before parenting. Assigning transform.parent keeps the world
                // position, so the cell stays on its grid point, and the scale is then reset in
                // the parent's space.
                lGo.transform.position = mMosaicCellPositions[lCellIter];
                lGo.transform.parent = UIRoot.list[0].transform;
                lGo.transform.localScale = Vector3.one;
                mMosaicCellTransforms.Add(lGo.transform);
                mMosaicCellSprites.Add(lGo.GetComponent<UI2DSprite>());
            }
        }

        // Needs mMosaicCellSprites filled, since it writes a sprite into every cell.
        InitSpritesInDiagonals();

        mCellsDisplacement = Vector3.zero;
        // The first direction-change request comes after a random delay within the configured
        // range.
        mChangeDirectionTimer = Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);

        mSpritesCountDict = new Dictionary<Sprite, int>();

        // Dictionary.Add throws on a repeated key, so a sprite must not appear twice across
        // SpritesPossible and SpritesRare.
        for (int lPosibSpriteIter = 0; lPosibSpriteIter < SpritesPossible.Length; lPosibSpriteIter++)
        {
            mSpritesCountDict.Add(SpritesPossible[lPosibSpriteIter], 0);
        }

        for (int lRareSpriteIter = 0; lRareSpriteIter < SpritesRare.Length; lRareSpriteIter++)
        {
            mSpritesCountDict.Add(SpritesRare[lRareSpriteIter], 0);
        }
    }

    /// <summary>
    /// Seeds every cell. Cells on odd 'Left' diagonals draw only from the first half of a shuffled
    /// SpritesPossible and even ones only from the second half. With at least two distinct sprites,
    /// neighbouring strips therefore never share a sprite. Each half is cycled cell by cell in the
    /// order the diagonals are walked.
    /// </summary>
    void InitSpritesInDiagonals()
    {
        /// randomize possible sprites
        List<Sprite> lPossibSpritesRandomized = new List<Sprite>(SpritesPossible);
        int lPossibSpritesCount = lPossibSpritesRandomized.Count;

        // Fisher–Yates shuffle from the end. Each position swaps with a random index at or below
        // it, because Random.Range with int arguments excludes the upper bound.
        while (lPossibSpritesCount > 1)
        {
            lPossibSpritesCount--;
            int k = Random.Range(0, lPossibSpritesCount + 1);
            Sprite value = lPossibSpritesRandomized[k];
            lPossibSpritesRandomized[k] = lPossibSpritesRandomized[lPossibSpritesCount];
            lPossibSpritesRandomized[lPossibSpritesCount] = value;
        }

        mSpritesPossibleRandomized = new List<Sprite>(lPossibSpritesRandomized);        

        List<int> lSpriteInitiatedCellsIndex = new List<int>();

        int lSpriteIter1 = 0;
        // Example: 7 sprites give a first half of indices 0–2 and a second half of 3–6. An empty
        // SpritesPossible makes the first assignment throw.
        int lSpritesHalf1 = mSpritesPossibleRandomized.Count / 2;

        int lSpriteIter2 = lSpritesHalf1;
        int lSpritesHalf2 = lSpritesHalf1;

        /// initiate of one diagonal == 2 different sprite types
        for (int lSpriteCellIndex = 0; lSpriteCellIndex < mMosaicCellSprites.Count; lSpriteCellIndex++)
        {
            /// initiate useing sprite at lSpriteCellIndex index in cell array
            /// and run down the other diagonal, fill the cells that belong to this current diagonal            
            int lInitByIndex = lSpriteCellIndex;
            int lInitToCheck = 0;

            do 
            {
                // Every index starts a walk, but cells filled by an earlier walk are skipped, so
                // each cell gets exactly one sprite.
                if (!lSpriteInitiatedCellsIndex.Contains(lInitByIndex))
                {
                    // C#'s % keeps the sign, so a negative id such as -1 also counts as odd here.
                    if (GetDiagonalForCellIndex_Left(lInitByIndex) % 2 != 0)
                    {
                        mMosaicCellSprites[lInitByIndex].sprite2D = mSpritesPossibleRandomized[lSpriteIter1];
                        lSpriteIter1++;
                        if (lSpriteIter1 >= lSpritesHalf1)
                        {
                            lSpriteIter1 = 0;
                        }
                    }
                    else
                    {
                        mMosaicCellSprites[lInitByIndex].sprite2D = mSpritesPossibleRandomized[lSpriteIter2];
                        lSpriteIter2++;
                        if (lSpriteIter2 >= mSpritesPossibleRandomized.Count)
                        {
                            lSpriteIter2 = lSpritesHalf2;
                        }
                    }

                    lSpriteInitiatedCellsIndex.Add(lInitByIndex);
                }

                // Step to the lower-right neighbour: from a shifted odd row it is +mColumnsCount +
                // 1, and from an even row it is +mColumnsCount, the same column.
                if ((lInitByIndex / mColumnsCount) % 2 == 1)
                {
                    lInitToCheck = mColumnsCount + 1;
                }
                else
                {
                    lInitToCheck = mColumnsCount;
                }  

                // The walk ends when it leaves the grid or the next index lies on a different
                // diagonal.
                lInitByIndex = lInitByIndex + lInitToCheck;
            } while (lInitByIndex < mMosaicCellSprites.Count && GetDiagonalForCellIndex_Left(lSpriteCellIndex) == GetDiagonalForCellIndex_Left(lInitByIndex));
            
        }
    }

    /// <summary>
    /// Fills mMosaicCellPositions with a staggered grid covering the view plus a margin. It also
    /// sets the column count, both direction vectors and the one-step diagonal distance.
    /// </summary>
    void CalculateCellsPositions()
    {
        // Called only from Awake. Starting from a cleared state means an invalid CellSize leaves
        // zero columns and no positions.
        mMosaicCellPositions.Clear();

        mColumnsCount = 0;
        mMovementVector_Left = Vector3.zero;
        mMovementVector_Right = Vector3.zero;

        if (CellSize.x < 0.001f || CellSize.y < 0.001f)
        {
            Debug.Log("INVALID CELL SIZE!");
            return;
        }

        // World point of the top-left screen corner, shifted half a cell left and up so the first
        // cell overhangs the edge.
        Vector2 lInitPosition = CameraToUse.ScreenToWorldPoint(new Vector2(0f, CameraToUse.pixelRect.height));
        lInitPosition += new Vector2(CellSize.x * -0.5f, CellSize.y * 0.5f);

        // Doubling the corner's distance from x = 0 assumes the view is centred on the world
        // origin.
        float lWorldWidth = Mathf.Abs(lInitPosition.x) * 2f;
        float lWorldHeight = Mathf.Abs(lInitPosition.y) * 2f;

        /// get columns count
        {
            Vector2 lCellPosForCheck = Vector2.zero;
            while (true)
            {
                // Adds columns until their running width exceeds the view width plus one cell.
                // Example: width 10 with cell width 2 stops at x = 14, giving 7 columns and
                // mHalfColumnsCount 3.
                mColumnsCount++;
                lCellPosForCheck += Vector2.right * CellSize.x;

                if (lCellPosForCheck.x > lWorldWidth + CellSize.x)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            mHalfColumnsCount = mColumnsCount / 2;
        }        

        Vector2 lCellPosition = Vector2.zero;
        int lCurrentLineIter = 1;
        while (true)
        {
            for (int lColumnIter = 0; lColumnIter < mColumnsCount; lColumnIter++)
            {
                mMosaicCellPositions.Add(lInitPosition + lCellPosition);
                lCellPosition += Vector2.right * CellSize.x;
            }

            lCellPosition += Vector2.down * CellSize.y;
            // After an odd number of finished rows, the next row starts half a cell right, so
            // zero-based odd rows are the shifted ones.
            lCellPosition.x = lCurrentLineIter % 2 == 1 ? CellSize.x * 0.5f : 0f;

            // Computed once, when lCellPosition holds the start of row 1. Example: CellSize (2,1)
            // gives Left proportional to (1,-1) and Right to (-1,-1).
            if (lCurrentLineIter == 1)
            {
                mMovementVector_Left = (lInitPosition + lCellPosition - lInitPosition).normalized;
                mMovementVector_Right = (lInitPosition + lCellPosition - (lInitPosition + Vector2.right * CellSize.x)).normalized;
            }

            lCurrentLineIter++;

            // Rows are added until the next row would start more than one cell below the view
            // height, so the grid overhangs the bottom edge.
            if (lCellPosition.y < -lWorldHeight - CellSize.y)
            {
                break;
            }
        }

        // The view height is never negative, so the row loop never stops after one row and index
        // mColumnsCount always exists here.
        mCellsDiagonalDistance = Vector3.Distance(mMosaicCellPositions[0], mMosaicCellPositions[mColumnsCount]);
    }

    void Update()
    {
        // Runs roughly once a second. After a mod is found, the timer is set to -11 and keeps
        // falling, so this branch never runs again.
        if (mCheckModsTimer <= 0f && mCheckModsTimer > -10f)
        {
            mCheckModsTimer = 1f;

            if (WorkshopManager.instance != null && WorkshopManager.instance.HasSomeWorkshopModItemLoaded())
            {
                mCheckModsTimer = -11f;

                if (LobbyManager_Specific.Instance != null)
                {
                    // Leaves through the lobby manager when one exists; otherwise it loads the
                    // Logo scene directly.
                    LobbyManager_Specific.Instance.ReturnToMainMenu();
                }
                else
                {
                    GeneralManager.Instance.LoadSceneWithLoading("Logo");
                }
            }
        }
        else
        {
            mCheckModsTimer -= Time.deltaTime;
        }

        // Expiry only sets the pending flag and draws a new delay. The flip itself waits for the
        // next snap.
        if (TimeToChangeDirection_Random.y > 0f)
        {
            mChangeDirectionTimer -= Time.deltaTime;
            if (mChangeDirectionTimer <= 0f)
            {
                mChangeDirPending = true;
                mChangeDirectionTimer = Random.Range(TimeToChangeDirection_Random.x, TimeToChangeDirection_Random.y);
            }
        }

        // Example: CellsSpeed 0.1 with a 1.118 step distance gives a snap roughly every 11
        // seconds.
        Vector3 lDisplacementVector = mDirectionFlag_Right ?
                                            mMovementVector_Right * Time.deltaTime * CellsSpeed :
                                             mMovementVector_Left * Time.deltaTime * CellsSpeed;

        mCellsDisplacement += lDisplacementVector;

        for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
        {
            // Cells on odd diagonals of the current orientation move with the vector and the rest
            // move against it, so neighbouring strips slide in opposite directions.
            if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(lCellIter) % 2 != 0) ||
                (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(lCellIter) % 2 != 0))
            {
                mMosaicCellTransforms[lCellIter].position += lDisplacementVector;
            }
            else
            {
                mMosaicCellTransforms[lCellIter].position -= lDisplacementVector;
            }
        }

        // Runs after the move so a completed step is corrected in the same frame.
        CheckFixCellsOutOfBounds();
    }

    /// <summary>
    /// Once the cells have moved a whole diagonal step, this moves every cell back by that step and
    /// lets FixMosaicSprites shift the sprites one cell forward. The picture appears to keep moving
    /// while the transforms stay near their grid points.
    /// </summary>
    void CheckFixCellsOutOfBounds()
    {
        if (mCellsDisplacement.magnitude >= mCellsDiagonalDistance)
        {
            Vector3 lDisplacementToUndo = mDirectionFlag_Right ?
                                            mMovementVector_Right * mCellsDiagonalDistance :
                                             mMovementVector_Left * mCellsDiagonalDistance;
            // Only one step is removed, so any overshoot stays in the displacement and the motion
            // remains continuous.
            mCellsDisplacement -= lDisplacementToUndo;

            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                if ((mDirectionFlag_Right && GetDiagonalForCellIndex_Right(lCellIter) % 2 != 0) ||
                    (!mDirectionFlag_Right && GetDiagonalForCellIndex_Left(lCellIter) % 2 != 0))
                {
                    mMosaicCellTransforms[lCellIter].position = mDirectionFlag_Right ?
                                                                        mMosaicCellTransforms[lCellIter].position - (mMovementVector_Right * mCellsDiagonalDistance) :
                                                                        mMosaicCellTransforms[lCellIter].position - (mMovementVector_Left * mCellsDiagonalDistance);
                }
                else
                {
                    mMosaicCellTransforms[lCellIter].position = mDirectionFlag_Right ?
                                                                        mMosaicCellTransforms[lCellIter].position + (mMovementVector_Right * mCellsDiagonalDistance) :
                                                                        mMosaicCellTransforms[lCellIter].position + (mMovementVector_Left * mCellsDiagonalDistance);
                }
            }

            /// fix sprites
            FixMosaicSprites();

            // Sprites have already been shifted for the old orientation. Here the displacement is
            // cleared and every cell is placed exactly on its grid point, discarding the
            // overshoot, before the other orientation takes over.
            if (mChangeDirPending)
            {
                /// fix the cells and sprites positions
                mCellsDisplacement = Vector3.zero;
                mChangeDirPending = false;
                mDirectionFlag_Right = !mDirectionFlag_Right;

                for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
                {
                    mMosaicCellTransforms[lCellIter].position = mMosaicCellPositions[lCellIter];
                }
            }
        }
    }

    /// <summary>
    /// Shifts each cell's sprite one place along its diagonal, in the direction that cell just
    /// moved. For each parity, it first records the end cells that will be emptied and the sprite
    /// at the far end of their diagonal. It then copies sprites from neighbour to neighbour.
    /// Finally it fills the recorded cells with fresh sprites while any remain, otherwise with the
    /// recorded wrapped sprite.
    /// </summary>
    void FixMosaicSprites()
    {
        // The fresh list is shuffled in place so the sprites land in random order. It is shared by
        // both parity passes, and the odd pass consumes it first.
        List<Sprite> lSpritesToUse = CalculateNewSpritesForBorder();
        if (lSpritesToUse != null && lSpritesToUse.Count > 0)
        {
            int lPosibSpritesCount = lSpritesToUse.Count;
            while (lPosibSpritesCount > 1)
            {
                lPosibSpritesCount--;
                int k = Random.Range(0, lPosibSpritesCount + 1);
                Sprite value = lSpritesToUse[k];
                lSpritesToUse[k] = lSpritesToUse[lPosibSpritesCount];
                lSpritesToUse[lPosibSpritesCount] = value;
            }
        }

        /// assign sprites for new cells and currently hidden off screen cells
        List<int> lSpritesAssignPendingCellsIdx = new List<int>();
        List<Sprite> lSpritesAssignPendingSprites = new List<Sprite>();

        if (mDirectionFlag_Right)
        {
            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                // Odd 'Right' diagonals moved down-left, so each cell takes the sprite of its
                // upper-right neighbour: mColumnsCount - 1 back from an odd row, mColumnsCount
                // back from an even row.
                if (GetDiagonalForCellIndex_Right(lCellIter) % 2 != 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1)
                    {
                        lIndexToCheck = mColumnsCount - 1;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount;
                    }

                    // With no upper neighbour, this cell heads its diagonal. The loop walks
                    // down-left past the last cell, then backs off one step, and that cell's
                    // sprite becomes the fallback.
                    if (lCellIter - lIndexToCheck < 0)
                    {
                        int lAssignByIndex = lCellIter;
                        lIndexToCheck = 0;

                        do
                        {
                            if ((lAssignByIndex / mColumnsCount) % 2 == 1)
                            {
                                lIndexToCheck = mColumnsCount;
                            }
                            else
                            {
                                lIndexToCheck = mColumnsCount - 1;
                            }
                            lAssignByIndex = lAssignByIndex + lIndexToCheck;
                        } while (lAssignByIndex < mMosaicCellSprites.Count && GetDiagonalForCellIndex_Right(lCellIter) == GetDiagonalForCellIndex_Right(lAssignByIndex));

                        // lIndexToCheck still holds the last step taken, so subtracting it returns
                        // to the final cell on the diagonal.
                        lAssignByIndex = lAssignByIndex - lIndexToCheck;
                        if (lAssignByIndex < mMosaicCellSprites.Count)
                        {
                            lSpritesAssignPendingCellsIdx.Add(lCellIter);
                            lSpritesAssignPendingSprites.Add(mMosaicCellSprites[lAssignByIndex].sprite2D);
                        }
                    }
                }
            }
            /// must go from last index to the first
            for (int lCellIter = mMosaicCellTransforms.Count - 1; lCellIter >= 0; lCellIter--)
            {
                if (GetDiagonalForCellIndex_Right(lCellIter) % 2 != 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1)
                    {
                        lIndexToCheck = mColumnsCount - 1;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount;
                    }

                    // Each source index is smaller than the cell it feeds, so walking downward
                    // reads every source before it is overwritten.
                    if (lCellIter - lIndexToCheck >= 0)
                    {
                        mMosaicCellSprites[lCellIter].sprite2D = mMosaicCellSprites[lCellIter - lIndexToCheck].sprite2D;
                    }
                }
            }
            // Head cells get fresh sprites in shuffled order while any remain, otherwise the
            // sprite that just left the bottom of their own diagonal.
            for (int lAssignIter = 0; lAssignIter < lSpritesAssignPendingCellsIdx.Count; lAssignIter++)
            {
                if (lSpritesToUse != null && lSpritesToUse.Count > 0)
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesToUse[0];
                    lSpritesToUse.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesAssignPendingSprites[lAssignIter];
                }
            }

            // The lists are reused for the even pass.
            lSpritesAssignPendingCellsIdx.Clear();
            lSpritesAssignPendingSprites.Clear();

            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                // Even 'Right' diagonals moved up-right, so each cell takes its lower-left
                // neighbour's sprite, and bottom cells are refilled from the top of their diagonal
                // or the fresh list.
                if (GetDiagonalForCellIndex_Right(lCellIter) % 2 == 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1 || lCellIter % mColumnsCount == 0)
                    {
                        lIndexToCheck = mColumnsCount;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount - 1;
                    }

                    // A step past the end of the list marks a bottom cell. The loop walks up-right
                    // to find the diagonal's top cell.
                    if (lCellIter + lIndexToCheck >= mMosaicCellSprites.Count)
                    {
                        int lAssignByIndex = lCellIter;
                        lIndexToCheck = 0;

                        do
                        {
                            if ((lAssignByIndex / mColumnsCount) % 2 == 1)
                            {
                                lIndexToCheck = mColumnsCount - 1;
                            }
                            else
                            {
                                lIndexToCheck = mColumnsCount;
                            }
                            lAssignByIndex = lAssignByIndex - lIndexToCheck;
                        } while (lAssignByIndex >= 0 && GetDiagonalForCellIndex_Right(lCellIter) == GetDiagonalForCellIndex_Right(lAssignByIndex));

                        // Backs off the step that left the diagonal, landing on its topmost cell.
                        lAssignByIndex = lAssignByIndex + lIndexToCheck;
                        /// sanity check
                        if (lAssignByIndex < mMosaicCellSprites.Count)
                        {
                            lSpritesAssignPendingCellsIdx.Add(lCellIter);
                            lSpritesAssignPendingSprites.Add(mMosaicCellSprites[lAssignByIndex].sprite2D);
                        }
                    }
                }
            }
            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                if (GetDiagonalForCellIndex_Right(lCellIter) % 2 == 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1)
                    {
                        lIndexToCheck = mColumnsCount;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount - 1;
                    }

                    // Sources have larger indices here, so ascending order reads each one before
                    // it changes.
                    if (lCellIter + lIndexToCheck < mMosaicCellSprites.Count)
                    {
                        mMosaicCellSprites[lCellIter].sprite2D = mMosaicCellSprites[lCellIter + lIndexToCheck].sprite2D;
                    }
                }
            }
            // Bottom cells take whatever fresh sprites the odd pass left, then fall back to the
            // wrapped top sprite.
            for (int lAssignIter = 0; lAssignIter < lSpritesAssignPendingCellsIdx.Count; lAssignIter++)
            {
                if (lSpritesToUse != null && lSpritesToUse.Count > 0)
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesToUse[0];
                    lSpritesToUse.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesAssignPendingSprites[lAssignIter];
                }
            }
        }
        else
        {
            // Mirror for down-right diagonals. The up-left neighbour is mColumnsCount back from an
            // odd row and mColumnsCount + 1 back from an even row. The down-right neighbour is
            // mColumnsCount + 1 ahead from an odd row and mColumnsCount ahead from an even row.
            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                if (GetDiagonalForCellIndex_Left(lCellIter) % 2 != 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1)
                    {
                        lIndexToCheck = mColumnsCount;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount + 1;
                    }

                    // Row-0 cells head their diagonal. The loop walks down-right to the diagonal's
                    // last cell to find the wrap-around sprite.
                    if (lCellIter - lIndexToCheck < 0)
                    {
                        int lAssignByIndex = lCellIter;
                        lIndexToCheck = 0;

                        do
                        {
                            if ((lAssignByIndex / mColumnsCount) % 2 == 1)
                            {
                                lIndexToCheck = mColumnsCount + 1;
                            }
                            else
                            {
                                lIndexToCheck = mColumnsCount;
                            }
                            lAssignByIndex = lAssignByIndex + lIndexToCheck;
                        } while (lAssignByIndex < mMosaicCellSprites.Count && GetDiagonalForCellIndex_Left(lCellIter) == GetDiagonalForCellIndex_Left(lAssignByIndex));

                        lAssignByIndex = lAssignByIndex - lIndexToCheck;
                        if (lAssignByIndex < mMosaicCellSprites.Count)
                        {
                            lSpritesAssignPendingCellsIdx.Add(lCellIter);
                            lSpritesAssignPendingSprites.Add(mMosaicCellSprites[lAssignByIndex].sprite2D);
                        }
                    }
                }
            }
            /// must go from last index to the first
            for (int lCellIter = mMosaicCellTransforms.Count - 1; lCellIter >= 0; lCellIter--)
            {
                if (GetDiagonalForCellIndex_Left(lCellIter) % 2 != 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1)
                    {
                        lIndexToCheck = mColumnsCount;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount + 1;
                    }

                    // Descending order again, since every source precedes its target.
                    if (lCellIter - lIndexToCheck >= 0)
                    {
                        mMosaicCellSprites[lCellIter].sprite2D = mMosaicCellSprites[lCellIter - lIndexToCheck].sprite2D;
                    }
                }
            }
            for (int lAssignIter = 0; lAssignIter < lSpritesAssignPendingCellsIdx.Count; lAssignIter++)
            {
                if (lSpritesToUse != null && lSpritesToUse.Count > 0)
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesToUse[0];
                    lSpritesToUse.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesAssignPendingSprites[lAssignIter];
                }
            }

            lSpritesAssignPendingCellsIdx.Clear();
            lSpritesAssignPendingSprites.Clear();

            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                // Even 'Left' diagonals moved up-left, so each cell takes its down-right
                // neighbour's sprite, and bottom cells receive the top sprite or a fresh one.
                if (GetDiagonalForCellIndex_Left(lCellIter) % 2 == 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1 || lCellIter % mColumnsCount == 0)
                    {
                        lIndexToCheck = mColumnsCount + 1;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount;
                    }

                    if (lCellIter + lIndexToCheck >= mMosaicCellSprites.Count)
                    {
                        int lAssignByIndex = lCellIter;
                        lIndexToCheck = 0;

                        do
                        {
                            if ((lAssignByIndex / mColumnsCount) % 2 == 1)
                            {
                                lIndexToCheck = mColumnsCount;
                            }
                            else
                            {
                                lIndexToCheck = mColumnsCount + 1;
                            }
                            lAssignByIndex = lAssignByIndex - lIndexToCheck;
                        } while (lAssignByIndex >= 0 && GetDiagonalForCellIndex_Left(lCellIter) == GetDiagonalForCellIndex_Left(lAssignByIndex));

                        // Backs off the step that left the diagonal to reach its top cell.
                        lAssignByIndex = lAssignByIndex + lIndexToCheck;
                        /// sanity check
                        if (lAssignByIndex < mMosaicCellSprites.Count)
                        {
                            lSpritesAssignPendingCellsIdx.Add(lCellIter);
                            lSpritesAssignPendingSprites.Add(mMosaicCellSprites[lAssignByIndex].sprite2D);
                        }
                    }
                }
            }
            for (int lCellIter = 0; lCellIter < mMosaicCellTransforms.Count; lCellIter++)
            {
                if (GetDiagonalForCellIndex_Left(lCellIter) % 2 == 0)
                {
                    int lIndexToCheck = 0;
                    if ((lCellIter / mColumnsCount) % 2 == 1)
                    {
                        lIndexToCheck = mColumnsCount + 1;
                    }
                    else
                    {
                        lIndexToCheck = mColumnsCount;
                    }

                    // Ascending order reads each larger-index source before it changes.
                    if (lCellIter + lIndexToCheck < mMosaicCellSprites.Count)
                    {
                        mMosaicCellSprites[lCellIter].sprite2D = mMosaicCellSprites[lCellIter + lIndexToCheck].sprite2D;
                    }
                }
            }
            for (int lAssignIter = 0; lAssignIter < lSpritesAssignPendingCellsIdx.Count; lAssignIter++)
            {
                if (lSpritesToUse != null && lSpritesToUse.Count > 0)
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesToUse[0];
                    lSpritesToUse.RemoveAt(0);
                }
                else
                {
                    mMosaicCellSprites[lSpritesAssignPendingCellsIdx[lAssignIter]].sprite2D = lSpritesAssignPendingSprites[lAssignIter];
                }
            }
        }
    }

    /// <summary>
    /// Returns an id shared by all cells on one down-left diagonal. It walks up-right (odd row:
    /// minus mColumnsCount - 1; even row: minus mColumnsCount) until row 0, whose column is the id.
    /// Hitting the last cell of an odd row, which has no upper-right neighbour, instead yields
    /// mColumnsCount + k for the k-th odd row, counting from 0. Example with 4 columns: 9 walks to
    /// 5 and then 2, so its id is 2; cell 7 gives 4 and cell 15 gives 5.
    /// </summary>
    int GetDiagonalForCellIndex_Right(int aIndex)
    {
        int lDiagonal = aIndex;
        while (lDiagonal >= mColumnsCount)
        {
            if ((lDiagonal % (mColumnsCount * 2)) == mColumnsCount * 2 - 1)
            {
                int lWithDiagonalRemoved = lDiagonal;
                int lIterations = 0;

                // Counts the 2 * mColumnsCount blocks needed to pass -1, which gives this edge
                // cell's odd row counting from 1.
                while (lWithDiagonalRemoved > -1)
                {
                    lWithDiagonalRemoved -= mColumnsCount * 2;
                    lIterations += 1;
                }

                lDiagonal = mColumnsCount + lIterations - 1;
                break;
            }

            if ((lDiagonal / mColumnsCount) % 2 == 1)
            {
                lDiagonal -= mColumnsCount - 1;
            }
            else
            {
                lDiagonal -= mColumnsCount;
            }
        }

        return lDiagonal;
    }

    /// <summary>
    /// Mirror for down-right diagonals. It walks up-left (odd row: minus mColumnsCount; even row:
    /// minus mColumnsCount + 1) to a row-0 column. Hitting column 0 of even row 2k returns -k
    /// instead. Example with 4 columns: 9 walks to 4 and then 0, giving 0, while 8 and 12 both give
    /// -1.
    /// </summary>
    int GetDiagonalForCellIndex_Left(int aIndex)
    {
        int lDiagonal = aIndex;
        while (lDiagonal >= mColumnsCount)
        {
            if ((lDiagonal % (mColumnsCount * 2)) == 0)
            {
                int lWithDiagonalRemoved = lDiagonal;
                int lIterations = 0;

                while (lWithDiagonalRemoved > 0)
                {
                    lWithDiagonalRemoved -= mColumnsCount * 2;
                    lIterations += 1;
                }

                // Negative ids keep C#'s signed remainder, so -1 % 2 is -1 and callers treat it as
                // odd.
                lDiagonal = -lIterations;
                break;
            }

            if ((lDiagonal / mColumnsCount) % 2 == 1)
            {
                lDiagonal -= mColumnsCount;
            }
            else
            {
                lDiagonal -= (mColumnsCount + 1);
            }
        }

        return lDiagonal;
    }

    /// <summary>
    /// Builds the pool of fresh sprites for cells emptied by a shift: possibly one rare sprite,
    /// then copies of ordinary sprites that are scarce on the grid. Adding ordinary sprites stops
    /// as soon as the list reaches mHalfColumnsCount. Returns null when nothing qualifies, and
    /// FixMosaicSprites then uses wrapped sprites only.
    /// </summary>
    List<Sprite> CalculateNewSpritesForBorder()
    {
        List<Sprite> lSpritesToUse = null;

        /// reset
        for (int lPosibSpriteIter = 0; lPosibSpriteIter < SpritesPossible.Length; lPosibSpriteIter++)
        {
            mSpritesCountDict[SpritesPossible[lPosibSpriteIter]] = 0;
        }

        for (int lRareSpriteIter = 0; lRareSpriteIter < SpritesRare.Length; lRareSpriteIter++)
        {
            mSpritesCountDict[SpritesRare[lRareSpriteIter]] = 0;
        }

        // A 40% chance per call, honoured only if the next rare sprite in turn is currently on no
        // cell.
        bool lUseRareSprite = Random.value < 0.4f;

        for (int lCellIter = 0; lCellIter < mMosaicCellSprites.Count; lCellIter++)
        {
            // Dictionary indexing throws if a cell shows a sprite absent from both arrays.
            mSpritesCountDict[mMosaicCellSprites[lCellIter].sprite2D] += 1;
        }

        /// using rare sprites
        if (lUseRareSprite && mSpritesCountDict[SpritesRare[lRareIndex]] == 0)
        {
            if (lSpritesToUse == null)
            {
                lSpritesToUse = new List<Sprite>();
            }
            lSpritesToUse.Add(SpritesRare[lRareIndex]);
            lRareIndex++;
            if (lRareIndex >= SpritesRare.Length)
            {
                lRareIndex = 0;
            }
        }

        /// using posible sprites
        for (int lPosibSpriteIter = 0; lPosibSpriteIter < SpritesPossible.Length; lPosibSpriteIter++)
        {
            int lInSpriteCount = mSpritesCountDict[SpritesPossible[lPosibSpriteIter]];

            // Scarcer sprites get more copies: 0–3 on screen adds three, 4–6 adds two, 7–10 adds
            // one, and more than 10 adds none. Earlier array entries are considered first. Example
            // with a cap of 3 and no rare sprite: a first sprite seen twice fills the list with
            // three copies.
            if (lInSpriteCount <= 3)
            {
                if (lSpritesToUse == null)
                {
                    lSpritesToUse = new List<Sprite>();
                }
                lSpritesToUse.Add(SpritesPossible[lPosibSpriteIter]);
                if (lSpritesToUse.Count >= mHalfColumnsCount)
                {
                    break;
                }
                
                lSpritesToUse.Add(SpritesPossible[lPosibSpriteIter]);
                if (lSpritesToUse.Count >= mHalfColumnsCount)
                {
                    break;
                }

                lSpritesToUse.Add(SpritesPossible[lPosibSpriteIter]);
                if (lSpritesToUse.Count >= mHalfColumnsCount)
                {
                    break;
                }
            }
            else if (lInSpriteCount <= 6)
            {
                if (lSpritesToUse == null)
                {
                    lSpritesToUse = new List<Sprite>();
                }
                lSpritesToUse.Add(SpritesPossible[lPosibSpriteIter]);
                if (lSpritesToUse.Count >= mHalfColumnsCount)
                {
                    break;
                }

                lSpritesToUse.Add(SpritesPossible[lPosibSpriteIter]);
                if (lSpritesToUse.Count >= mHalfColumnsCount)
                {
                    break;
                }
            }
            else if (lInSpriteCount <= 10)
            {
                if (lSpritesToUse == null)
                {
                    lSpritesToUse = new List<Sprite>();
                }
                lSpritesToUse.Add(SpritesPossible[lPosibSpriteIter]);
                if (lSpritesToUse.Count >= mHalfColumnsCount)
                {
                    break;
                }
            }
        }

        return lSpritesToUse;
    }

    void OnDestroy()
    {
        // Clears the static reference so it does not outlive this object.
        Instance = null;
    }
}
