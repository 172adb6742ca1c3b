/*
 * Builds the practice screen's interface: a banner on the right edge, scaled to the screen height,
 * with an icon and a home button parented to it so they position relative to the banner. Start
 * enables the "WebshooterPractice" tracker. Touching home runs a coroutine that waits briefly,
 * clears the landscape splash flag, disables the same tracker and loads the "Menu" scene.
 */
using UnityEngine;
using System.Collections;

public class PracticeUI : MonoBehaviour {
	
		public UIToolkit game_toolkit;
		public UIToolkit bg;
	
		private UISprite banner;
		private UISprite icon;
		
		private UIButton back;
		private UIButton help;
		
		private UISprite popups;
		
		private FlurryMetricsController flurry;
		
		void Start () {
				flurry = GameObject.Find("MetricsController").GetComponent<FlurryMetricsController>();
				flurry.EnableTracker("WebshooterPractice");
				
			
				banner = bg.addSprite("blank-bar-horizontal-slice.png", 0, 0);
				// The width scales with GUIScaleFactor, and the height is the screen height plus
				// 10.
				banner.setSize(banner.width * SceneLoader.GUIScaleFactor, Screen.height + 10);

				banner.positionFromRight(0);
			
				icon = game_toolkit.addSprite("appicon-webslinger.png", 0, 0);
				icon.parentUIObject = banner;
				icon.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
				icon.positionFromTopRight(0.02f, 0.16f);
			
				back = UIButton.create(game_toolkit, "icon-home.png", "icon-home-on.png", 0, 0);
				back.parentUIObject = banner;
				back.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
				back.positionFromBottomRight(0.03f,0.15f);
				back.normalTouchOffsets = new UIEdgeOffsets(30);
				
				back.onTouchDown += delegate(UIButton sender) {
						StartCoroutine(ReturnToMenu());
				};
				
		}
		
		IEnumerator ReturnToMenu(){
				yield return new WaitForSeconds(0.2f);
				SceneLoader.useLandscapeSplash = false;
				
				// The key must match the one enabled in Start for the tracker to be switched off.
				flurry.DisableTracker("WebshooterPractice");
				SceneLoader.loadScene("Menu");
		}
		
}
