/*
 * Builds a part-unlock screen with a left strip of four part slots, a popup per part plus an intro
 * popup, and a play panel that offers to start the game. Each slot shows either a toggle button or
 * an unlocked sprite, chosen from PlayerPrefs flags. Selecting a toggle opens the matching popup,
 * and its repair button records that index in confirmedIndex. ShowPopUp is the single place that
 * hides every popup and the play panel before showing one. It depends on SetUpPopUps having filled
 * popUpLayouts first. CheckUnlocks uses UnlockManager's arm state to show, after a delay, either a
 * completion panel or a play-or-repair-more prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnlockUI : MonoBehaviour {

	public UIToolkit uiBg;
	public UIToolkit uiBottomBar;
	public UIToolkit uiTopBar;
	public UIToolkit uiBackground;
	public UIToolkit uiButtons;
	public UIToolkit uiPopupApparel;
	public UIToolkit uiPopupGrocery;
	public UIToolkit uiPopupMobile;
	public UIToolkit uiPopupToys;
	public UIToolkit uiPopupIntro;
	public UIToolkit uiPopupPlay;
	public UIToolkit uiPopupComplete;
	
	private UISprite bgStrip;
	
	private UIVerticalLayout unlockButtons;
	private UIVerticalLayout unlockSprites;
	
	private List<UIToggleButton> unlockList;
	private UIToggleButton leftOne;
	private UIToggleButton leftTwo;
	private UIToggleButton rightOne;
	private UIToggleButton rightTwo;
	
	private UIAbsoluteLayout[] popUpLayouts;
	
	private UISprite playBG;
	private UISprite playFG;
	private UISprite doneFG;
	
	private UIButton playGame;
	private UIButton repairMore;
	
	private UISprite leftOneUnlock;
	private UISprite leftTwoUnlock;
	private UISprite rightOneUnlock;
	private UISprite rightTwoUnlock;
	
	private UISprite banner;
	private UISprite appicon;
	private UIButton back;
	
	private UISprite healthbox;
	private UISprite scorebox;
	
	private UISprite[] redDots;
	private UISprite[] blackDots;

	public GameObject[] imgTargets;
	
	/// <summary>
	/// Index in unlockList of the last toggle selected, or -1 before any. The repair button copies
	/// it into confirmedIndex.
	/// </summary>
	private int savedIndex = -1;
	public int confirmedIndex = -1;
	
	/// <summary>
	/// Once true, the delayed play prompt in CheckUnlocks is skipped, and ShowPopUp also shows the
	/// play button under each part popup.
	/// </summary>
	private bool popupAlreadyShown = false;

	
	void Awake() {
		// Entering this screen silences the shared background music held by SceneLoader.
		SceneLoader.Instance.bgMusic.Stop();
	}
	
	void Start() {
		
		bgStrip = uiBg.addSprite("gameplay-banner-background.png");
		
		unlockList = new List<UIToggleButton>();
		
		// The unlocked sprites sit in a second layout built like the toggle layout, so each one
		// takes the same slot as its toggle. CheckUnlocks shows only one of each pair.
		leftOneUnlock = uiBottomBar.addSprite("unlock-left-one-unlock.png");
		leftTwoUnlock = uiBottomBar.addSprite("unlock-left-two-unlock.png");
		rightOneUnlock = uiBottomBar.addSprite("unlock-right-one-unlock.png");
		rightTwoUnlock = uiBottomBar.addSprite("unlock-right-two-unlock.png");
		
		leftOne = UIToggleButton.create("unlock-left-one.png","unlock-left-one-on.png", "unlock-left-one-on.png", 0, 0);
		leftTwo = UIToggleButton.create("unlock-left-two.png","unlock-left-two-on.png", "unlock-left-two-on.png", 0, 0);
		rightOne = UIToggleButton.create("unlock-right-one.png","unlock-right-one-on.png","unlock-right-one-on.png", 0, 0);
		rightTwo = UIToggleButton.create("unlock-right-two.png","unlock-right-two-on.png", "unlock-right-two-on.png", 0, 0);
		
		unlockButtons = new UIVerticalLayout();
		unlockSprites = new UIVerticalLayout();

		unlockButtons.addChild(leftOne, leftTwo, rightOne, rightTwo);
		unlockSprites.addChild(leftOneUnlock, leftTwoUnlock, rightOneUnlock, rightTwoUnlock);
		
		unlockButtons.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		unlockSprites.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		
		// The vertical offset is minus two button heights as a fraction of the screen. For a
		// 100-pixel button on an 800-pixel screen it is -0.25.
		unlockButtons.positionFromLeft(-2*leftOne.height / Screen.height,0, UIyAnchor.Center, UIxAnchor.Left); 
		unlockSprites.positionFromLeft(-2*leftOne.height / Screen.height,0, UIyAnchor.Center, UIxAnchor.Left);
		
		// The strip is 10% wider than one toggle and spans the full screen height, so it backs the
		// whole column.
		bgStrip.setSize(leftOne.width * 1.1f, Screen.height);
		bgStrip.positionFromTopLeft(0,0);
	

		// The order here sets the popup index. Positions 0 to 3 map to popUpLayouts 0 to 3, in the
		// order SetUpPopUps builds them.
		unlockList.Add(leftOne);
		unlockList.Add(leftTwo);
		unlockList.Add(rightOne);
		unlockList.Add(rightTwo);
		
		foreach(UIToggleButton item in unlockList)
		{
			item.onToggle += delegate(UIToggleButton sender, bool selected) {
				
				if (selected)
				{	
					// This keeps at most one part toggle selected at a time. It runs first, as a
					// deselected toggle's onToggle closes every popup.
					foreach(UIToggleButton b in unlockList)
					{
						if (b!=sender)
							b.selected = false;
					}
					
					ShowPopUp(unlockList.IndexOf(sender));
					savedIndex = unlockList.IndexOf(sender);
				}
				else
				{	
					// Deselecting the open part closes every popup, including the play button
					// ShowPopUp may have shown.
					ShowPopUp(-1);	
				}	
			};
		}
		
		//Banner for Icon and Back Button
		banner = uiBg.addSprite("blank-bar-horizontal-slice.png");
		
		// The banner is made 10 pixels taller than the screen so no gap shows at either edge.
		banner.setSize(banner.width * SceneLoader.GUIScaleFactor, Screen.height + 10);
		
		banner.positionFromRight(0f);
		
		appicon = uiTopBar.addSprite("appicon-webslinger.png");
		appicon.parentUIObject = banner;
		appicon.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		appicon.positionFromTopRight(0.02f, 0.16f);
		
		back = UIButton.create(uiTopBar, "icon-home.png", "icon-home-on.png");
		back.parentUIObject = banner;
		back.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		back.positionFromBottomRight(0.03f, 0.15f);
		// Widens the touch area 30 units past each edge of the home icon.
		back.normalTouchOffsets = new UIEdgeOffsets(30);
		
		back.onTouchDown += delegate(UIButton sender) {
			
			// The short delay in ReturnToMenu runs before the scene change.
			StartCoroutine(ReturnToMenu());
		};
		
		//play game
		
		playBG = uiBackground.addSprite("popup-unlockbox-low.png");
		playBG.scale = new Vector3(SceneLoader.GUIScaleFactor * 1.8f, SceneLoader.GUIScaleFactor * 1.8f, SceneLoader.GUIScaleFactor * 1.8f);
		playBG.positionFromTopLeft(0.5f * (1 - playBG.height / Screen.height), 0.63f * (1 - playBG.width / Screen.width));
			
		playBG.hidden = true;	
		
		playFG = uiPopupPlay.addSprite("popup-unlock-more.png");
		playFG.scale = new Vector3(SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f);
			
			
		playFG.parentUIObject = playBG;
		playFG.positionCenter();
		
		playFG.hidden = true;
		
		doneFG = uiPopupComplete.addSprite("popup-unlock-complete.png");
		doneFG.scale = new Vector3(SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f);
		
		doneFG.parentUIObject = playBG;
		doneFG.positionCenter();
		
		doneFG.hidden = true;
		
		playGame = UIButton.create(uiButtons, "btn-playgame.png", "btn-playgame.png");
		playGame.scale = new Vector3(SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f);
		
		playGame.parentUIObject = playFG;
		playGame.positionFromTopLeft(0.03f, 0.045f);
		
		playGame.onTouchDown += delegate(UIButton sender) {
			
			SceneLoader.useLandscapeSplash = true;
			SceneLoader.loadScene("Game");
		};
		
		playGame.hidden = true;
		
		repairMore = UIButton.create(uiButtons, "btn-repairmore.png", "btn-repairmore.png");
		
		repairMore.parentUIObject = playFG;
		repairMore.scale = new Vector3(SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f, SceneLoader.GUIScaleFactor * .9f);
		
		repairMore.positionFromBottomLeft(0.28f, 0.045f);
		
		repairMore.onTouchDown += delegate(UIButton sender) {
			
			playBG.hidden = true;
			playFG.hidden = true;
			repairMore.hidden = true;
			playGame.hidden = true;
			
			// Puts playGame back at the lower position used by ShowPopUp, because CheckUnlocks may
			// have moved it higher for the completion panel.
			playGame.positionFromBottomLeft(0.28f, 0.045f);
			
		};
		
		repairMore.hidden = true;
		
		//EXISTING ARM POPUP
		
		if (UnlockManager.HasArm("Left") || UnlockManager.HasArm("Right"))
		{
			// With an arm already owned on entry, the flag is set before CheckUnlocks starts, so
			// its delayed prompt will not appear.
			popupAlreadyShown = true;
			SetUpPopUps();
		}
		
		// The coroutine sets slot visibility at once. Its delayed panels appear three seconds
		// later.
		StartCoroutine(CheckUnlocks());
		
		
		SetUpPopUps();
		
		// Index 4 is the intro popup. ShowPopUp never adds the play button for it.
		ShowPopUp(4);
	}
	
	IEnumerator ReturnToMenu()
	{
		yield return new WaitForSeconds(.2f);
		SceneLoader.useLandscapeSplash = false;
		SceneLoader.loadScene("Menu");
	}
	
	public IEnumerator CheckUnlocks()
	{		
		// A missing key reads as 0, so a part counts as unlocked only when its stored flag is
		// nonzero.
		leftOneUnlock.hidden = PlayerPrefs.GetInt("LeftOne") == 0;
		leftTwoUnlock.hidden = PlayerPrefs.GetInt("LeftTwo") == 0;
		
		rightOneUnlock.hidden = PlayerPrefs.GetInt("RightOne") == 0;
		rightTwoUnlock.hidden = PlayerPrefs.GetInt("RightTwo") == 0;
		
		// Each toggle is the inverse of its unlocked sprite, so an unlocked part can no longer be
		// selected.
		leftOne.hidden = !leftOneUnlock.hidden;
		leftTwo.hidden = !leftTwoUnlock.hidden;
		
		rightOne.hidden = !rightOneUnlock.hidden;
		rightTwo.hidden = !rightTwoUnlock.hidden;

		if (UnlockManager.HasArm("Left") && UnlockManager.HasArm("Right"))
		{
			// With both arms owned, the completion art is shown with playGame raised to 0.13 from
			// the top, rather than the 0.28-from-bottom spot used elsewhere.
			yield return new WaitForSeconds(3);
			playBG.hidden = false;
			doneFG.hidden = false;
			
			playGame.parentUIObject = playFG;
			playGame.positionFromTopLeft(0.13f, 0.045f);
			playGame.hidden = false;
		}
		
		if (UnlockManager.HasArm("Left") || UnlockManager.HasArm("Right"))
		{
			// Shows the play-or-repair-more prompt once. It is held back if any popup, the intro
			// included, is open.
			if (!popupAlreadyShown && !IsAnyPopupShown())
			{
				yield return new WaitForSeconds(3);
				playBG.hidden = false;
				playFG.hidden = false;
				playGame.hidden = false;
				repairMore.hidden = false;
				popupAlreadyShown = true;
			}
		}
		
		yield return null;
	}
	
	private bool IsAnyPopupShown()
	{
		// Checks all five layouts, so the intro popup counts as open too.
		for(int i = 0; i < popUpLayouts.Length; ++i)
		{
			if(popUpLayouts[i].hidden == false)
				return true;
		}
		
		return false;
	}

	private void SetUpPopUps()
	{
		// Slots 0 to 3 are part popups in unlockList order, and slot 4 is the intro. ShowPopUp
		// indexes this array directly, so only -1 to 4 are valid.
		popUpLayouts = new UIAbsoluteLayout[5];
		
		for(int i = 0; i < popUpLayouts.Length; ++i)
		{
			popUpLayouts[i] = new UIAbsoluteLayout();
		}
		
		SetUpPopUp(popUpLayouts[0], uiPopupGrocery, "canada-popup-unlock-grocery.png");	//left one
		SetUpPopUp(popUpLayouts[1], uiPopupMobile, "canada-popup-unlock-mobile.png");	//left two
		SetUpPopUp(popUpLayouts[2], uiPopupToys, "canada-popup-unlock-toys.png"); 		//right one
		SetUpPopUp(popUpLayouts[3], uiPopupApparel, "canada-popup-unlock-apparel.png"); 	//right two
		SetUpPopUp(popUpLayouts[4], uiPopupIntro, "popup-unlock-start.png");
	}
	
	private void SetUpPopUp(UIAbsoluteLayout lyt, UIToolkit toolkit, string imageName)
	{
		UISprite bg = uiBackground.addSprite("popup-unlockbox-low.png");
		bg.scale = new Vector3(1.8f * SceneLoader.GUIScaleFactor, 1.8f * SceneLoader.GUIScaleFactor, 1.8f * SceneLoader.GUIScaleFactor);
		
		UISprite upgrade = toolkit.addSprite(imageName);
		upgrade.parentUIObject = bg;
		upgrade.scale = new Vector3(.9f * SceneLoader.GUIScaleFactor, .9f * SceneLoader.GUIScaleFactor, .9f * SceneLoader.GUIScaleFactor);
		
		upgrade.positionCenter();
		
		lyt.addChild(bg);
		lyt.addChild(upgrade);
		
		// Only part popups get a repair button. The intro is recognised by its image name.
		if(imageName != "popup-unlock-start.png")
		{
			UIButton repair = UIButton.create(uiButtons, "btn-repair.png", "btn-repair.png");
			lyt.addChild(repair);
			
			repair.parentUIObject = upgrade;
			repair.scale = new Vector3(.9f * SceneLoader.GUIScaleFactor, .9f * SceneLoader.GUIScaleFactor, .9f * SceneLoader.GUIScaleFactor);
			
			repair.positionFromTopLeft(0.03f, 0.045f);
			
			repair.onTouchDown += delegate(UIButton sender) {
				
				// Records which part was confirmed and then closes all popups. The toggle itself
				// stays selected.
				confirmedIndex = savedIndex;
				ShowPopUp(-1);
				

			};	
		}
		
		
		
		// Centres the box vertically and places it 63% across the free horizontal space. For a
		// 400-wide box on a 1000-wide screen, the offset from the left is 0.63 × 0.6 = 0.378.
		lyt.positionFromTopLeft(0.5f * (1 - bg.height / Screen.height), 0.63f * (1 - bg.width / Screen.width));
		
		lyt.hidden = true;
	}
	
	private void ShowPopUp(int index)
	{
		// Every popup and the whole play panel are hidden first, so at most one popup shows after
		// each call. An index of -1 just closes everything.
		for (int i=0;i<popUpLayouts.Length;i++)	
		{
			popUpLayouts[i].hidden = true;	
		}
		
		playBG.hidden = true;
		playFG.hidden = true;
		repairMore.hidden = true;
		playGame.hidden = true;
		
		if (index>=0)
		{
			Debug.Log("INDEX: "+index);
			
			popUpLayouts[index].hidden = false;
			
			// Part popups also get the play button at the lower spot once the player has owned an
			// arm.
			if (popupAlreadyShown && index!=4)
			{
				playGame.positionFromBottomLeft(0.28f, 0.045f);
				
				playGame.hidden = false;
				
			}
		}
	}
	
	private void HideUnlockUI()
	{
		// The strip and toggle column are hidden, but the unlocked sprites keep their state.
		bgStrip.hidden = true;
		
		unlockButtons.hidden = true;
		
		ShowPopUp(-1);	
	}
	
	
}
