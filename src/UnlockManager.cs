using UnityEngine;

public class UnlockManager : MonoBehaviour {
	
	public GameObject rightArm;
	public GameObject leftArm;
	
	public AudioSource damaged;
	public AudioSource repair;
	
	public UnlockUI ui;
	
	FlurryMetricsController flurry;
	
	void Start () {
		flurry = GameObject.Find("MetricsController").GetComponent<FlurryMetricsController>();
		//set idle animation to wrap - 2
		leftArm.animation["idle"].wrapMode = WrapMode.Loop;
		rightArm.animation["idle"].wrapMode = WrapMode.Loop;
		
		leftArm.animation["damaged_idle_full"].wrapMode = WrapMode.Loop;
		rightArm.animation["damaged_idle_full"].wrapMode = WrapMode.Loop;
		//set player depending on arm conditions
		if(HasArm("Left"))
			leftArm.animation.Play("idle");
		else {
			leftArm.animation.Play("damaged_idle_full");
			damaged.Play();
		}
		if(HasArm("Right"))
			rightArm.animation.Play("idle");
		else {
			rightArm.animation.Play("damaged_idle_full");
			damaged.Play();	
		}
		
	}
	
	void Update () {
		// Runs every frame while a marker is tracked; the PlayerPrefs check keeps each repair from
		// replaying.
		if(TrackableEventHandler.trackableFound) {
			
			string trackableName = TrackableEventHandler.trackableName;
			
			//check if they match the game object with the current state of the arm
			//update the corrisponding preferences key
			if(trackableName.Contains("Grocery") && ui.confirmedIndex == 0) {
				//only set players pref if they havent already unlocked it
				if(PlayerPrefs.GetInt("LeftOne") == 0){
					SetPref("LeftOne");
					PlayRepair("repair-left");
					
					repair.Play();
					
					flurry.EnableTracker("LeftOne");
				}
			}else if(trackableName.Contains("Mobile") && ui.confirmedIndex == 1) {
				if(PlayerPrefs.GetInt("LeftTwo") == 0){
					SetPref("LeftTwo");
					PlayRepair("repair-left");
					
					repair.Play();
					
					flurry.EnableTracker("LeftTwo");
				}
			}else if(trackableName.Contains("Toys") && ui.confirmedIndex == 2) {
				if(PlayerPrefs.GetInt("RightOne") == 0){
					SetPref("RightOne");
					PlayRepair("repair-right");
					
					repair.Play();
					
					flurry.EnableTracker("RightOne");
				}
			}else if(trackableName.Contains("Apparel") && ui.confirmedIndex == 3) {
				if(PlayerPrefs.GetInt("RightTwo") == 0){
					SetPref("RightTwo");
					PlayRepair("repair-right");
					
					repair.Play();
					
					flurry.EnableTracker("RightTwo");
				}
			}

			// Started every frame the marker stays tracked, even when nothing new was unlocked.
			StartCoroutine(ui.CheckUnlocks());
		}
	}
	
	void PlayRepair(string arm){
		// Both arms play the same repair clip.
		leftArm.animation.CrossFade(arm);
		rightArm.animation.CrossFade(arm);
		
		//play the idle animation depending on whether or not they still have that then so they dont fade
		//into the wrong state
		if(HasArm("Left"))
			leftArm.animation.CrossFadeQueued("idle");
		else 
			leftArm.animation.CrossFadeQueued("damaged_idle_full");
		
		if(HasArm("Right"))
			rightArm.animation.CrossFadeQueued("idle");
		else 
			rightArm.animation.CrossFadeQueued("damaged_idle_full");
		
		//stop damaged sound if they have both
		if(HasArm("Left") && HasArm("Right"))
			damaged.Stop();
	}
	
	//used for convenience
	public static bool HasArm(string arm){
		// An arm counts as repaired only when both its One and Two keys equal 1; missing keys read
		// as 0.
		return (PlayerPrefs.GetInt(arm  + "One") == 1 && PlayerPrefs.GetInt(arm + "Two") == 1);
	}
	
	public static void SetPref(string pref, int val = 1) {
		PlayerPrefs.SetInt(pref, val);
		// Saved immediately so an unlock survives the app being killed.
		PlayerPrefs.Save();
	}
}
