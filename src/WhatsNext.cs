/*
 * Builds a static "what's next" page with a full-width top bar, a centred icon and a home button
 * that returns to the Menu scene. Below sit a vertical stack of three promotional images and a
 * link button placed over the third image. Tapping the link opens a web page and reports a click
 * event through a metrics controller found by name at start-up.
 */
using UnityEngine;

public class WhatsNext : MonoBehaviour {
	
	public UIToolkit topbar;
	public UIToolkit whatsnext1;

	private UISprite topBarMainText;
	
	private UIVerticalLayout layout;
	
	private FlurryMetricsController flurry;
	
	void Start()
	{
		// GameObject.Find returns null when no object has this name, so Start would throw here and
		// the page would be left half built.
		flurry = GameObject.Find("MetricsController").GetComponent<FlurryMetricsController>();
		
		UISprite banner = topbar.addSprite("blank-bar-horizontal-slice.png");
		// Stretches the bar to the full screen width, scaling only its height by the GUI factor.
		banner.setSize(Screen.width, banner.height * SceneLoader.GUIScaleFactor);
		banner.positionFromTopLeft(0, 0);
		
		topBarMainText = topbar.addSprite("appicon-webslinger.png");
		
		topBarMainText.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		topBarMainText.positionFromTop(.009f, 0);
		
		UIButton homeButton = UIButton.create(topbar, "icon-home.png","icon-home.png");
		homeButton.parentUIObject = banner;
		homeButton.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		homeButton.positionFromTopLeft(0.15f,0.025f);
		
		// The same 30-unit margin is set for both normal and highlighted states, so the hit area
		// stays the same while pressed.
		homeButton.normalTouchOffsets = new UIEdgeOffsets(30);
		homeButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		homeButton.onTouchDown += delegate(UIButton obj) {
			SceneLoader.loadScene ("Menu");
		};
		
		layout = new UIVerticalLayout();
		
		UISprite title = whatsnext1.addSprite("menu-next-title-next.png");
		UISprite dvd = whatsnext1.addSprite("menu-next-07-03-dvd.png");
		UISprite dvdSS = whatsnext1.addSprite("menu-next-13-32-extra.png");
		
		UIButton dvdLink = UIButton.create(whatsnext1, "menu-next-13-32-extra-link.png","menu-next-13-32-extra-link.png");
		// The link is parented to the third image rather than added to the layout. It follows that
		// image and sits 47% up from its bottom.
		dvdLink.parentUIObject = dvdSS;
		dvdLink.positionFromBottom(0.47f);
		
		dvdLink.onTouchDown += delegate(UIButton sender) {
			Application.OpenURL("http://promo.example/Spider-Man");
			// The click is logged after the browser is asked to open the page.
			flurry.flurryEvent("JalvaviaClickThru", false, false);
		};
		
		title.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		dvd.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		dvdSS.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		dvdLink.scale = new Vector3(SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor, SceneLoader.GUIScaleFactor);
		
		
		layout.positionFromTopLeft(0.055f, 0);
		
		layout.addChild(title, dvd, dvdSS);

	}
}
