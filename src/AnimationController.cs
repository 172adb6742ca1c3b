/*
 * Holds Inspector-assigned audio clips, web objects, an injury animation, lizard and arm
 * transforms, and animation names. The class declares no methods of its own, so it only carries
 * these references and values for the scene.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

	[SerializeField]
	private AudioClip spideyEntranceResponse;
	[SerializeField]
	private AudioClip hurt1;
	[SerializeField]
	private AudioClip hurt2;
	[SerializeField]
	private GameObject[] webLeft;
	[SerializeField]
	private GameObject[] webRight;
	[SerializeField]
	private Animation injuredAnim;
	private float timeToSpeak;
	private bool endSceneIsPlaying;
	
	public Transform lizardModel;
	public Transform leftArm, rightArm;
	
	public string lizardEntranceAnimationName,
				  lizardDestroyWebshooterAnimationName,
				  spideyDeviceDestroyedAnimationName,
				  spideyIdleAnimationName,
				  spideyInjuryAnimationName;
				  
	public AudioClip lizardEntranceTauntAudio,
					 lizardBreaksWebshooterAudio,
					 lizardTauntAudio,
					 gameOverAudio;
					  
};
