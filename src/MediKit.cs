/*
 * A medkit pickup on layer 13 that loops its idle animation, faces SpideyCam and destroys itself
 * after a random 1 to 4 seconds. Zombify heals through GameUI.OnHeal, plays the pickup sound
 * through GameManager and then removes the medkit.
 */
using UnityEngine;

public class MediKit : MonoBehaviour {

	float timeMedik;
	GameObject SpideyCam;
	[SerializeField]
	private Animation animMe;
	private AudioSource audioSource;
	public AudioClip medkitAudio;
	
	void Start () {
		audioSource = transform.gameObject.GetComponent<AudioSource>();
		audioSource.clip = medkitAudio;
		audioSource.loop = false;
		SpideyCam = GameObject.Find("SpideyCam");
		gameObject.layer = 13;
		timeMedik = Random.Range(1f,4f) + Time.time;
		
		animMe["idle"].wrapMode = WrapMode.Loop;
		animMe.Play("idle");
		
		transform.LookAt(SpideyCam.transform.position);
	}
	void Update () {
		if(timeMedik < Time.time)
			Destroy(gameObject);
	}
	public void Zombify () {
		SpideyCam.GetComponent<GameUI>().OnHeal();
		SpideyCam.GetComponent<GameManager>().GrabbedMedkit();
		Destroy(gameObject);
	}
}
