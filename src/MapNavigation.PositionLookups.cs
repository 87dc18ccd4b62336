/*
 * Gives keyboard and controller players a starting focus on the school and cafeteria maps, slides
 * the cafeteria background to reveal a backdoor, and maps location enums and table strings to
 * scene transforms. Each LateUpdate, if nothing is hovered and a direction is pressed, focus goes
 * to the first free location in a fixed order. In the cafeteria, hovering the narrator table
 * slides the background right, and hovering other targets slides it back.
 * mNarratorPlotline_BgTweened records which side the background is on, so each tween starts only
 * on a change.
 */
using UnityEngine;

public partial class MapNavigation : MonoBehaviour {

	/// <summary>
	/// Only School and Cafeteria get focus handling in LateUpdate.
	/// </summary>
	public enum ENavigationMode
	{
		School, Cafeteria, Shop, PlayerOrder, Challenge, PlayerOrderRandom, WeekendInteractiveSlots, EndingChooseNpc, ResultsPage
	}

	void LateUpdate () 
	{

		if (mNavigationMode == ENavigationMode.School) 
		{

			// Hovering the UI root counts as hovering nothing.
			if (UICamera.hoveredObject == null || UICamera.hoveredObject == UIRoot.list[0].gameObject) 
			{

				if (InputManager.Instance.IsAnyDirectionKeyDown()) 
				{

					// Moves controller focus to the default object and, if a handler is set,
					// replays an UpArrow key on it through onKey.
					UICamera.controller.current = UICamera.defaultNavigationObject;
					if (UICamera.onKey != null)
						UICamera.onKey (UICamera.defaultNavigationObject, KeyCode.UpArrow);

					// The scheme follows the device that moved; if neither one reports the press,
					// the scheme is left as it is.
					if(InputManager.Instance.IsAnyDirectionKeyDownFromKeyboard())
						UICamera.currentScheme = UICamera.ControlScheme.Keyboard;
					else if(InputManager.Instance.IsAnyDirectionKeyDownFromAnyJoystickAxis())
						UICamera.currentScheme = UICamera.ControlScheme.Controller;

					// Priority order is Auditorium, Class, Library, Outdoors, Gym, Bathrooms. With
					// Auditorium and Class taken, the library sign gets focus; with none free, the
					// hovered object is not changed.
					if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Auditorium))
						UICamera.hoveredObject = mAuditoriumSign.gameObject;
					else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Class))
						UICamera.hoveredObject = mClassSign.gameObject;
					else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Library))
						UICamera.hoveredObject = mLibrarySign.gameObject;
					else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Outdoors))
						UICamera.hoveredObject = mOutdoorsSign.gameObject;
					else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Gym))
						UICamera.hoveredObject = mGymSign.gameObject;
					else if (GameManager.Instance.IsLocationFree(NGameConstants.ESchoolLocation.Bathrooms))
						UICamera.hoveredObject = mBathroomsSign.gameObject;
						
				}
			
			}



		}

		if (mNavigationMode == ENavigationMode.Cafeteria) 
		{
			
			if (UICamera.hoveredObject == null || UICamera.hoveredObject == UIRoot.list[0].gameObject) 
			{
				
				if (InputManager.Instance.IsAnyDirectionKeyDown()) 
				{
					
					UICamera.controller.current = UICamera.defaultNavigationObject;
					if (UICamera.onKey != null)
						UICamera.onKey (UICamera.defaultNavigationObject, KeyCode.UpArrow);
					
					if(InputManager.Instance.IsAnyDirectionKeyDownFromKeyboard())
						UICamera.currentScheme = UICamera.ControlScheme.Keyboard;
					else if(InputManager.Instance.IsAnyDirectionKeyDownFromAnyJoystickAxis())
						UICamera.currentScheme = UICamera.ControlScheme.Controller;

					// Same pattern, trying table 5 first and then tables 1 to 4, each checked
					// through this turn's free seat at that table.
					if (GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(5)))
						UICamera.hoveredObject = mTable5Button.gameObject;
					else if (GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(1)))
						UICamera.hoveredObject = mTable1Button.gameObject;
					else if (GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(2)))
						UICamera.hoveredObject = mTable2Button.gameObject;
					else if (GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(3)))
						UICamera.hoveredObject = mTable3Button.gameObject;
					else if (GameManager.Instance.IsCafeteriaLocationFree(GameManager.Instance.GetCafeteriaFreeLocationForTableForThisTurn(4)))
						UICamera.hoveredObject = mTable4Button.gameObject;

				}
				
			}

			// The backdoor slide applies only while its background is shown and no event is open.
			if (GameManager.Instance.BG_CafeteriaBackdoor.activeInHierarchy && !EventManager.Instance.EventContainer.activeInHierarchy) {

				// While the background is not revealed, only the narrator table triggers a slide;
				// once revealed, only the check below can undo it.
				if (!mNarratorPlotline_BgTweened) {

					if (UICamera.hoveredObject != null && UICamera.hoveredObject == mTableNarratorButton.gameObject) {

						TryTweenCafeteriaBackdoorIn();
					}

				} else {

					// Nothing hovered, the root, the narrator table or the backdoor button keep
					// the backdoor revealed; any other target slides the background back.
					if (UICamera.hoveredObject != null && UICamera.hoveredObject != UIRoot.list[0].gameObject && UICamera.hoveredObject != mTableNarratorButton.gameObject && UICamera.hoveredObject != mBackdoorButton.gameObject) {

						TryTweenCafeteriaBackdoorOut();
					}
				}
			}
		}


		


	}

	public void TryTweenCafeteriaBackdoorOut()
	{
		if (mNarratorPlotline_BgTweened)
		{
			TweenCafeteriaBackdoorOut();
		}
	}

	public void TryTweenCafeteriaBackdoorIn()
	{
		if (!mNarratorPlotline_BgTweened)
		{
			TweenCafeteriaBackdoorIn();
		}
	}

	/// <summary>
	/// Starts from the current position, so an interrupted slide carries on from where it is; with
	/// a backdoor sprite 400 wide, the target is x = 398.
	/// </summary>
	void TweenCafeteriaBackdoorIn()
	{
		// Forces hover onto the narrator table so focus matches the revealed side.
		NGameConstants.GameConstants.ForceHoverSelectGO(mTableNarratorButton.gameObject);
		GameManager.Instance.BG_Sprite_TweenP.from = GameManager.Instance.BG_Sprite.transform.localPosition;
		GameManager.Instance.BG_Sprite_TweenP.to = (Vector3.right * (GameManager.Instance.BG_CafeteriaBackdoor_Sprite.width - 2));
		GameManager.Instance.BG_Sprite_TweenP.enabled = true;
		GameManager.Instance.BG_Sprite_TweenP.ResetAndPlayForward();
		mNarratorPlotline_BgTweened = true;
	}

	void TweenCafeteriaBackdoorOut()
	{
		// Slides back to the origin from wherever the background is now.
		GameManager.Instance.BG_Sprite_TweenP.from = GameManager.Instance.BG_Sprite.transform.localPosition;
		GameManager.Instance.BG_Sprite_TweenP.to = Vector3.zero;
		GameManager.Instance.BG_Sprite_TweenP.enabled = true;
		GameManager.Instance.BG_Sprite_TweenP.ResetAndPlayForward();
		mNarratorPlotline_BgTweened = false;
	}

	/// <summary>
	/// Click entry point with the same gating as LateUpdate; it only reveals and never hides.
	/// </summary>
	public void TryBackdoorButtonClick()
	{
		if (GameManager.Instance.BG_CafeteriaBackdoor.activeInHierarchy && !EventManager.Instance.EventContainer.activeInHierarchy) {
			TryTweenCafeteriaBackdoorIn();
		}
	}

	private Vector2 GetLocationPositionByEnum(NGameConstants.ESchoolLocation aLocation)
	{
		switch(aLocation)
		{
		case NGameConstants.ESchoolLocation.Bathrooms:
			return mBathroomsPosition.position;
		case NGameConstants.ESchoolLocation.Class:
			return mClassPosition.position;
		case NGameConstants.ESchoolLocation.Gym:
			return mGymPosition.position;
		case NGameConstants.ESchoolLocation.Auditorium:
			return mAuditoriumPosition.position;
		case NGameConstants.ESchoolLocation.Outdoors:
			return mOutdoorsPosition.position;
		case NGameConstants.ESchoolLocation.Library:
			return mLibraryPosition.position;

		// None and any location without its own case fall back to the starting spot.
		case NGameConstants.ESchoolLocation.None:
		default:
			return mStartingPosition.position;
		}
	}

	/// <summary>
	/// Keys take the form "TableN_M", with M from 1 to 4 used as index M-1, so "Table3_2" returns
	/// mTable3Positions[1]. Unknown keys return the cafeteria start position.
	/// </summary>
	public Vector2 GetCafeteriaLocationPositionByString(string aLocation)
	{
		switch(aLocation)
		{
		case "Table1_1":
			return mTable1Positions[0].position;
		case "Table1_2":
			return mTable1Positions[1].position;
		case "Table1_3":
			return mTable1Positions[2].position;
		case "Table1_4":
			return mTable1Positions[3].position;

		case "Table2_1":
			return mTable2Positions[0].position;
		case "Table2_2":
			return mTable2Positions[1].position;
		case "Table2_3":
			return mTable2Positions[2].position;
		case "Table2_4":
			return mTable2Positions[3].position;

		case "Table3_1":
			return mTable3Positions[0].position;
		case "Table3_2":
			return mTable3Positions[1].position;
		case "Table3_3":
			return mTable3Positions[2].position;
		case "Table3_4":
			return mTable3Positions[3].position;

		case "Table4_1":
			return mTable4Positions[0].position;
		case "Table4_2":
			return mTable4Positions[1].position;
		case "Table4_3":
			return mTable4Positions[2].position;
		case "Table4_4":
			return mTable4Positions[3].position;

		case "Table5_1":
			return mTable5Positions[0].position;
		case "Table5_2":
			return mTable5Positions[1].position;
		case "Table5_3":
			return mTable5Positions[2].position;
		case "Table5_4":
			return mTable5Positions[3].position;
        case "TableNarrator":
			return mTableNarratorPlayerPosition.position;
		default:
			return mStartingPosition_Cafe.position;
		}

	}

	/// <summary>
	/// Uses the same keys as GetCafeteriaLocationPositionByString but returns the Transform, so the
	/// two switches must stay in step.
	/// </summary>
	public Transform GetCafeteriaLocationTransformByString(string aLocation)
	{
		switch(aLocation)
		{
		case "Table1_1":
			return mTable1Positions [0];
		case "Table1_2":
			return mTable1Positions [1];
		case "Table1_3":
			return mTable1Positions [2];
		case "Table1_4":
			return mTable1Positions [3];

		case "Table2_1":
			return mTable2Positions [0];
		case "Table2_2":
			return mTable2Positions [1];
		case "Table2_3":
			return mTable2Positions [2];
		case "Table2_4":
			return mTable2Positions [3];

		case "Table3_1":
			return mTable3Positions [0];
		case "Table3_2":
			return mTable3Positions [1];
		case "Table3_3":
			return mTable3Positions [2];
		case "Table3_4":
			return mTable3Positions [3];

		case "Table4_1":
			return mTable4Positions [0];
		case "Table4_2":
			return mTable4Positions [1];
		case "Table4_3":
			return mTable4Positions [2];
		case "Table4_4":
			return mTable4Positions [3];

		case "Table5_1":
			return mTable5Positions [0];
		case "Table5_2":
			return mTable5Positions [1];
		case "Table5_3":
			return mTable5Positions [2];
		case "Table5_4":
			return mTable5Positions [3];
		case "TableNarrator":
			return mTableNarratorPlayerPosition;
		default:
			return mStartingPosition_Cafe;
		}

	}

	/// <summary>
	/// Maps a location to its shop icon marker; any unlisted value, None included, is logged as an
	/// error and falls back to the Auditorium icon.
	/// </summary>
	private Vector2 GetShopIconPositionByEnum(NGameConstants.ESchoolLocation aLocation)
	{
		switch(aLocation)
		{
		case NGameConstants.ESchoolLocation.Bathrooms:
			return ShopIconPositionBathrooms.position;
		case NGameConstants.ESchoolLocation.Class:
			return ShopIconPositionClass.position;
		case NGameConstants.ESchoolLocation.Gym:
			return ShopIconPositionGym.position;
		case NGameConstants.ESchoolLocation.Auditorium:
			return ShopIconPositionAuditorium.position;
		case NGameConstants.ESchoolLocation.Outdoors:
			return ShopIconPositionOutdoors.position;
		case NGameConstants.ESchoolLocation.Library:
			return ShopIconPositionLibrary.position;

		default:
			GeneralManager.Instance.LogToFileOrConsole("Error! Unknown position for shop " + aLocation, true, false);
			return ShopIconPositionAuditorium.position;
		}
	}

	void OnDestroy () 
	{
		// Drops the static reference so it does not point at a destroyed component.
		Instance = null;
	}
}
