/*
 * Builds and updates the in-game HUD and the end-of-game screens with UIToolkit sprites. Start
 * lays out a right-hand banner holding an app icon, a home button, a score box with five digit
 * slots, and a health box of ten red dots over ten black ones. Health is tracked by index, the
 * highest visible red dot, which starts at 9 for a full bar; OnHeal, OnKill and WinPoint raise it
 * and LosePoints lowers it. When it falls below 0, LosePoint stops the spawners and arms and waits
 * for GameManager.SpideyDies. It then builds the game-over popup with the score, the saved high
 * score, and replay and menu buttons.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameUI : MonoBehaviour {
	
	[SerializeField]
	private UIToolkit endGame, uiFonts;
    public SpideyArmsController armsController;

    public GameManager gameManager;
	
	public UIToolkit uiBg, uiOverlay, uiBottomBar, uiTopBar, uiQuit;

	UITextInstance instance;
	
	UISprite banner;
	UISprite appicon;
	UIButton back;
	UISprite healthbox;
	UISprite scorebox;	
	private UISprite[] redDots;
	private UISprite[] blackDots;
	private UISprite background;
	
	UIButton playAgain;
	UIButton mainMenu;
	
	private string[] scoreFontNames;
	private UIVerticalLayout scoreLayout;
	private System.Collections.Generic.List<UISprite> scoreList;
	private System.Collections.Generic.List<UISprite> highScoreList;
	
	/// <summary>
	/// Counts kills since the last damage; LosePoints resets it, and the tenth kill restores
	/// health.
	/// </summary>
	private int lifeBack;
	private int theScore;
	/// <summary>
	/// Index of the highest red dot still shown: 9 is full health and -1 means dead.
	/// </summary>
	private int index = 9;
	void Awake() {
		if(GameObject.Find("SceneLoader") != null) {
			SceneLoader.Instance.bgMusic.Stop();
		}
	}
	
	void Start() {
		scoreLayout = new UIVerticalLayout(0);
		scoreList = new System.Collections.Generic.List<UISprite>();
		highScoreList = new System.Collections.Generic.List<UISprite>();
		for(int k=0;k< 5;k++)
		{
			UISprite scoreTemp = uiFonts.addSprite("blank.png",0,0);
			UISprite highScoreTemp = uiFonts.addSprite("blank.png",0,0);
			scoreLayout.addChild(scoreTemp);
			scoreList.Add(scoreTemp);
			highScoreList.Add(highScoreTemp);
		}
		// Only the first slot shows a zero at start; the other four stay blank.
		scoreList[0].setSpriteImage("score-0.png");
		//set up names array
		scoreFontNames = new string[10];
		for(int k=0;k<scoreFontNames.Length;k++)
		{
			// Digit k maps to the sprite name at position k, so a digit's value indexes straight
			// into this array.
			scoreFontNames[k] = "score-"+k+".png";
		}
		
		banner = uiBg.addSprite("blank-bar-horizontal-slice.png",0,0);
		// The banner spans the full screen height plus 10 pixels, with its width scaled by the GUI
		// factor.
		banner.setSize(banner.width*SceneLoader.GUIScaleFactor,Screen.height+10);
		banner.positionFromRight(0);
		
		appicon = uiTopBar.addSprite("appicon-webslinger.png",0,0);
		appicon.parentUIObject = banner;
		appicon.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		appicon.positionFromTopRight(0.02f,0.16f);

		back = UIButton.create(uiTopBar,"icon-home.png","icon-home-on.png",0,0);
		back.parentUIObject = banner;
		back.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		back.positionFromBottomRight(0.03f,0.15f);
		back.normalTouchOffsets = new UIEdgeOffsets(30);

		back.onTouchDown += (UIButton sender) => {
			ShowQuitPopup();
		};
		scorebox = uiTopBar.addSprite("menu-scorebox.png",0,0);
		scorebox.parentUIObject = banner;
		scorebox.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		scorebox.positionFromRight(0.28f,0.2f);
		
		scoreLayout.scale = new Vector3(SceneLoader.GUIScaleFactor*0.9f,SceneLoader.GUIScaleFactor*0.9f,SceneLoader.GUIScaleFactor*0.9f);
		scoreLayout.parentUIObject = scorebox;
		scoreLayout.positionFromTop(0.45f,-0.3f);
		
		
		healthbox = uiTopBar.addSprite("menu-healthbox.png",0,0);
		healthbox.parentUIObject = banner;
		healthbox.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		healthbox.positionFromRight(0.01f,0.2f);
		
		blackDots = new UISprite[10];
		for(int k=0;k<blackDots.Length;k++)
		{
			blackDots[k] = uiTopBar.addSprite("menu-healthdot-black.png",0,0);
			blackDots[k].parentUIObject = healthbox;
			blackDots[k].scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
			// Dots stack down the health box from 0.295 for k = 0 to 0.925 for k = 9.
			blackDots[k].positionFromTop(0.295f+(k*0.07f),0.05f);
		}
		// Red dots sit at the same positions as the black ones; hiding a red dot is how a lost
		// point shows.
		redDots = new UISprite[10];
		for(int k=0;k<redDots.Length;k++)
		{
			redDots[k] = uiTopBar.addSprite("menu-healthdot-red.png",0,0);
			redDots[k].parentUIObject = healthbox;
			redDots[k].scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
			redDots[k].positionFromTop(0.295f+(k*0.07f),0.05f);
		}
	}

	
	void BuildScore()
	{
		print("BUILDING SCORE "+theScore);
		// Each decimal digit fills the slot at the same position; for example, 130 sets slots 0, 1
		// and 2 to score-1, score-3 and score-0.
		string str = theScore.ToString();
		char[] arr = str.ToCharArray();
		for(int i = 0;i < arr.Length;i++)
		{
			print("digit "+Convert.ToInt32(arr[i].ToString()));
			scoreList[i].setSpriteImage(scoreFontNames[Convert.ToInt32(arr[i].ToString())]);
			Debug.Log(scoreFontNames[Convert.ToInt32(arr[i].ToString())]);
		}
	}
	
	void BuildHighScore()
	{
		// PlayerPrefs returns 0 for a missing key, so the first finished game with any score above
		// zero sets a new record.
		int theHighScore = PlayerPrefs.GetInt("HighScore");
		if(theHighScore < theScore)
		{
			theHighScore = theScore;
			PlayerPrefs.SetInt("HighScore",theScore);
			PlayerPrefs.Save();
		}
		print("BUILDING HIGH SCORE "+theHighScore);
		string str = theHighScore.ToString();
		char[] arr = str.ToCharArray();
		for(int i = 0;i < arr.Length;i++)
		{
			print("digit "+Convert.ToInt32(arr[i].ToString()));
			highScoreList[i].setSpriteImage(scoreFontNames[Convert.ToInt32(arr[i].ToString())]);
		}
		
		
	}
	
	void BuildEndGame()
	{
		UISprite bg = uiOverlay.addSprite("BG_Overlay.png",0,0);
		bg.setSize(Screen.width,Screen.height);
		bg.positionCenter();
		UISprite gameOverBg = endGame.addSprite("popup-gameover.png",0, 0);
		gameOverBg.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		gameOverBg.positionCenter();
		// The score digits built during play are reparented into the popup rather than rebuilt.
		scoreLayout.parentUIObject = gameOverBg;
		scoreLayout.positionFromCenter(-0.26f,-0.13f);	
		BuildHighScore();
		
		
		UIVerticalLayout highScoreLayout = new UIVerticalLayout(0);
		foreach(UISprite s in highScoreList)
		{
			highScoreLayout.addChild(s);
		}
		highScoreLayout.scale = new Vector3(SceneLoader.GUIScaleFactor*0.9f,SceneLoader.GUIScaleFactor*0.9f,SceneLoader.GUIScaleFactor*0.9f);
		highScoreLayout.parentUIObject = gameOverBg;
		highScoreLayout.positionFromCenter(0.07f,-0.13f);	
		
		
		
		// PLAY AGAIN
		UIButton playAgain = UIButton.create(endGame,"btn-playagain.png","btn-playagain.png",0,0);
		playAgain.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		playAgain.parentUIObject = gameOverBg;
		playAgain.positionFromLeft(0.2f);
		
		playAgain.onTouchDown += (UIButton sender) => {
			SceneLoader.useLandscapeSplash = true;
			SceneLoader.loadScene("Game");
		};
		
		UIButton mainMenu = UIButton.create(endGame,"btn-mainmenu.png","btn-mainmenu.png",0,0);
		mainMenu.scale = new Vector3(SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor,SceneLoader.GUIScaleFactor);
		mainMenu.parentUIObject = gameOverBg;
		mainMenu.positionFromLeft(0.05f);
		mainMenu.onTouchDown += (UIButton sender) =>{
			StartCoroutine(ReturnToMenu());
		};
	}
	
	void ShowQuitPopup() {
		// Setting timeScale to 0 pauses the game; every call adds a new overlay and new buttons.
		Time.timeScale = 0;
		UISprite grey = uiOverlay.addSprite("BG_Overlay.png",0,0);
		grey.setSize(Screen.width,Screen.height);
		grey.positionCenter();
		
		UISprite bg = uiQuit.addSprite("popup-quit.png",0,0);
		bg.scale = new Vector3(SceneLoader.GUIScaleFactor*1.3f,SceneLoader.GUIScaleFactor*1.3f,SceneLoader.GUIScaleFactor*1.3f);
        bg.positionCenter();
		
		UIButton quit_yes = UIButton.create(endGame,"btn-yes.png","btn-yes.png",0,0);
		quit_yes.scale = new Vector3(SceneLoader.GUIScaleFactor*1.3f,SceneLoader.GUIScaleFactor*1.3f,SceneLoader.GUIScaleFactor*1.3f);
		quit_yes.parentUIObject = bg;
		quit_yes.positionFromLeft(0.07f);
		
		quit_yes.onTouchDown += (UIButton sender) => {
			// The time scale must be restored first, because ReturnToMenu waits with
			// WaitForSeconds, which uses scaled time and would never finish at 0.
			Time.timeScale = 1;
			StartCoroutine(ReturnToMenu());
		};
		
		UIButton quit_no = UIButton.create(endGame,"btn-no.png","btn-no.png",0,0);
		quit_no.scale = new Vector3(SceneLoader.GUIScaleFactor*1.3f,SceneLoader.GUIScaleFactor*1.3f,SceneLoader.GUIScaleFactor*1.3f);
		quit_no.parentUIObject = bg;
		quit_no.positionFromLeft(0.28f);
	
		quit_no.onTouchDown += (UIButton sender) => {
			// The No button only hides this popup's sprites and resumes play; the sprites are not
			// removed.
			bg.hidden = true;
			grey.hidden = true;
			quit_yes.hidden = true;
			quit_no.hidden = true;
			Time.timeScale = 1;
		};
		
	}
	
	IEnumerator ReturnToMenu() {
		yield return new WaitForSeconds(0.2f);
		SceneLoader.useLandscapeSplash = false;
		SceneLoader.loadScene("Menu");
	}

    public void OnHeal()
    {
        // The 30 points are added before the health check, so a medkit scores even at full health.
        theScore += 30;
        BuildScore();
        if (index == 9)
        {
            return;
        }
        else if (index == 8)
        {
            // At 8 only one dot is missing, so a heal fills just that one.
            index += 1;
			redDots[index].hidden = false;
            return;
        }
        // At most one block runs: index 7 gets two dots to full, index 6 or lower three.
        if (index == 7)
        {
            
            index += 1;
			redDots[index].hidden = false;
            index += 1;
			redDots[index].hidden = false;
        }
        if (index <= 6)
        {
            
            index += 1;
			redDots[index].hidden = false;
            index += 1;
			redDots[index].hidden = false;
            index += 1;
			redDots[index].hidden = false;
        }
	}
    public void OnKill(int scoreValue)
    {
        theScore += scoreValue;
		lifeBack++;
		Debug.Log(lifeBack);

		// Fires on the tenth kill since the counter was last reset; for example, ten kills with no
		// damage in between restore up to two dots.
		if(lifeBack > 9)
		{
			WinPoint();
			lifeBack = 0;

		}
		
		BuildScore();
        Debug.Log("The current score is : "+ theScore + " You suck !");
    }
	
	private void WinPoint() {
		// At 8 only one dot is restored; at 7 or lower two are.
		if (index == 9)
        {
            return;
        }
        else if (index == 8)
        {
            index += 1;
			redDots[index].hidden = false;

        }
        else if (index <= 7)
        {
            
            index += 1;
			redDots[index].hidden = false;

            index += 1;
			redDots[index].hidden = false;

        }	
	}
	public void LosePoints(int numToLose) {
        lifeBack = 0;
        // StartCoroutine runs each LosePoint up to its first yield at once, so the dots go
        // immediately and in order; for example, losing 3 from index 9 leaves 6.
        for (int k = 0; k < numToLose; k++)
        {
            StartCoroutine(LosePoint());
        }
	}
    IEnumerator LosePoint()
    {
        // Calls made after death find index at -1 and do nothing, so the death handling below runs
        // once.
        if (index >= 0)
        {

            redDots[index].hidden = true;
            index -= 1;
            if (index < 0)
            {
                GameObject.Find("SpideyCam").GetComponent<GameManager>().StopSpawners();
                armsController.ArmsCanShoot(false);
				Debug.Log("Calling spidey dies...");
				// Waits for the whole death sequence before showing the game-over screen.
				yield return StartCoroutine(gameManager.SpideyDies());
				Debug.Log("... done.");
				BuildEndGame();
            }
        }
    }

	void Update()
	{
		// Each Escape press opens another quit popup, even while one is already showing.
		if(Input.GetKeyDown(KeyCode.Escape))
			ShowQuitPopup();
	}
}
