/*
 * Runs one round of play. Awake parks the lizard far off at z -1000, and Start sets up the arms
 * and runs the entrance coroutine. That coroutine brings the lizard back, plays its entrance,
 * hides it, starts the arms entrance and begins spawning two seconds later. Update then drives two
 * timers, for lizard taunts and for Spidey voice lines, which stay held at the current time until
 * the arms controller reports that Spidey has entered. SpideyDies and StopGame end the round by
 * halting timers and spawning and by removing web objects. All sound goes through PlaySound on one
 * of two audio sources.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
		
	public SpideyArmsController armsController;
	public SpawnObject spawner;
	public GameUI uiTool;
	
	//Lizard
	public GameObject lizardParent;
	[HideInInspector]
	Vector3 lizardParentOrigin;
	public Transform lizardModel;
	public Transform lizardDamageSplash;

	//Audio Vars
	public AudioSource altAudioSource;
	public AudioClip medkitAudio;
	public AudioClip spideyEntranceResponse1, spideyEntranceResponse2, spideyEntranceAfterUnlock,
					 spideyHurtAudio, spideyDiesAudio, spideyRepairAudio;

	public AudioClip lizardEntranceTauntAudio,
					 lizardBreaksWebshooterAudio,
					 lizardTauntAudio,
					 lizardWinAudio,
					 gameOverAudio;

	//Animation Vars
	public string lizardEntranceAnimationName,
				  lizardDestroyWebshooterAnimationName,
				  lizardWinAnimationName,
				  lizardTauntAnimationName,
				  damageSplashAnimationName;
	
	float startTime;
	/// <summary>
	/// The first voice line comes 30 seconds after entry; Update then raises this to 60 for every
	/// later line.
	/// </summary>
	float timeBeforeSpideyAudio = 30;
	float timeBeforeLizardDoesTaunt = 60;
	float timeBeforeLizardBreaksWebshooter = 60;
	float lizardEntranceDelay = 2f;
	float spideyAudioCounter;
	float tauntCounter;
	
	bool spideyIsInjured;
	bool lizardAttackAlreadyPlayed;
	bool spideyAudioSequence1;
	bool leftArmActive,rightArmActive;
	bool tauntSequence1 = true;
	bool timersCanRun = true;
	
	void Awake() {
		if(GameObject.Find("SceneLoader") != null) {
			SceneLoader.Instance.bgMusic.Stop();
		}
		
		// The origin is saved before the lizard is moved away so PlayEntranceAnimations can put it
		// back.
		lizardParentOrigin = lizardParent.transform.position;
		lizardParent.transform.position = new Vector3(0,0,-1000);
		
		leftArmActive = true;
		rightArmActive = true;
		spawner.ResetObjectSpeed();
		
	}

	void Start() {
		spideyIsInjured = false;
		lizardAttackAlreadyPlayed = false;
		
		startTime = Time.time;
		tauntCounter = Time.time;
		armsController.InitializeArms(leftArmActive, rightArmActive);
		
		lizardModel.gameObject.SetActiveRecursively(true);
		StartCoroutine(PlayEntranceAnimations());
	}

	void Update() {
		if(armsController.IsSpideyEntered())
		{
            if (!spideyIsInjured)
            {
				armsController.PlayIdleArms();
            }
		}
		else
		{
			// Until Spidey has entered, all three timer starts are pushed to now on each frame, so
			// the countdowns begin at entry rather than at scene start.
			startTime = Time.time;
			tauntCounter = Time.time;
			spideyAudioCounter = Time.time;
			return;
		}
		
		if(!timersCanRun)
			return;
			
		// Every 60 seconds since the last taunt the lizard is shown and taunts; LizardTaunt also
		// raises the spawner speed, so difficulty climbs once a minute.
		var aTime = Time.time - tauntCounter;
		if(aTime > timeBeforeLizardDoesTaunt)
		{
			lizardModel.gameObject.SetActiveRecursively(true);
			StartCoroutine(LizardTaunt());
			tauntCounter = Time.time;
		}
        aTime = Time.time - spideyAudioCounter;
		if(aTime > timeBeforeSpideyAudio)
		{
			Debug.Log("Playing spidey audio...");
			// The flag starts false, so the first line played is spideyEntranceResponse2, and the
			// two alternate after that.
			if(spideyAudioSequence1)
				PlaySound(spideyEntranceResponse1, false);
			else
				PlaySound(spideyEntranceResponse2, false);
			
			spideyAudioSequence1 = !spideyAudioSequence1;
			spideyAudioCounter = Time.time;
			timeBeforeSpideyAudio = 60f;
		}
	}
	

	public IEnumerator SpideyDies() {
		StopGame();
		yield return new WaitForSeconds(1);
		lizardParent.transform.position = new Vector3(69.7521f, -31.11548f, 219.2833f);
		lizardParent.transform.rotation = Quaternion.Euler(new Vector3(3.859259f, 170.5627f, 359.359f));
		lizardModel.gameObject.SetActiveRecursively(true);
		lizardModel.animation.Play(lizardWinAnimationName);
		PlaySound(lizardWinAudio, false);
		// Waits frame by frame until the win animation ends so the death line plays after it.
		while(lizardModel.animation.isPlaying)
			yield return null;
		PlaySound(spideyDiesAudio, false);
	}
	
	public void StopGame() {
		timersCanRun = false;
		StopSpawners();
		DestroyWebObjects();
	}
	
	public void GrabbedMedkit() {
		PlaySound(medkitAudio, true);
	}
	IEnumerator StartSpawning() {
		yield return new WaitForSeconds(2f);
		spawner.Play();
	}

	IEnumerator PlayEntranceAnimations() {
		yield return new WaitForSeconds(lizardEntranceDelay);
		lizardParent.transform.position = lizardParentOrigin;
		lizardModel.animation.Play(lizardEntranceAnimationName);
		PlaySound(lizardEntranceTauntAudio, false);
		while(lizardModel.animation.isPlaying) {
			yield return null;
		}
		lizardModel.gameObject.SetActiveRecursively(false);
		armsController.PlaySpideyArmsEntrance();
        // The repair sound goes to the alternate source and the response to the main one, so the
        // second does not cut off the first.
        PlaySound(spideyRepairAudio, true);
		PlaySound(spideyEntranceResponse1, false);
		StartCoroutine(StartSpawning());
	}

	public IEnumerator LizardTaunt() {
		// Alternates between the taunt clip and a replay of the entrance clip, each with its own
		// audio.
		if(tauntSequence1) {
			lizardModel.animation.Play(lizardTauntAnimationName);
			PlaySound(lizardTauntAudio, false);
		} else {
			lizardModel.animation.Play(lizardEntranceAnimationName);
			PlaySound(lizardEntranceTauntAudio, false);
		}
		tauntSequence1 = !tauntSequence1;
		while(lizardModel.animation.isPlaying) {
			yield return null;
		}
		lizardModel.gameObject.SetActiveRecursively(false);
		spawner.IncreaseObjectSpeed();
	}
	public void StopSpawners() {
		spawner.Stop();
	}
	
	public void DestroyWebObjects() {
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("WebObject")) {
			Destroy(o);
		}
	}
	
	/// <summary>
	/// Replaces the chosen source's clip and restarts it, so a new sound on the same source stops
	/// whatever that source was playing.
	/// </summary>
	public void PlaySound(AudioClip clip, bool useAlternateSource) {
		AudioSource audioSource;
		if(useAlternateSource)
			audioSource = altAudioSource;
		else
			audioSource = transform.gameObject.GetComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.loop = false;
		audioSource.Play();
	}
}
