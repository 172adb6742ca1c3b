/*
 * Fires the web-shooter arms on mouse clicks: a Fire1 press casts a ray from this object's camera
 * against layer 14 and, on a hit, aims the firing arm's parent at the point and plays its
 * "projectile" animation. InitiateArms must run first, because until it sets the arm flags Update
 * fires nothing. With both arms, side alternates shots between them; Stop ends shooting.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	private GameObject currentArm;
	public GameObject leftParent;
	public GameObject rightParent;
	public GameObject leftArm;
	public GameObject rightArm;
	/// <summary>
	/// Mask with only bit 14 set, so rays hit layer 14 alone.
	/// </summary>
	LayerMask layer = 1 << 14;
	private bool hasRightArm;
	private bool hasLeftArm;
	/// <summary>
	/// True when the left arm fires next.
	/// </summary>
	private bool side;
	private bool spideyCanShoot;
	public static Vector3 leftLook;
	public static Vector3 rightLook;
	private Vector3 defaultLook;
	private GameObject Zombi;
	// Use this for initialization
	void Awake () {
		if(GameObject.Find("SceneLoader") != null) {
			SceneLoader.Instance.bgMusic.Stop();
		}
	}
	
	void Start () {
		spideyCanShoot = true;
		leftLook = new Vector3(0f, 200f, 1500f);
		rightLook = new Vector3(0f, 200f, 1500f);
		defaultLook = new Vector3(0f, 300f, 1500f);
	}
	
	void Update () {
		if(!spideyCanShoot)
			return;
		if(hasLeftArm && side) {
			playLeftArm();
		} else if(hasRightArm && !side) {
			playRightArm();
		}
	}
	
	void playLeftArm() {
		if(Input.GetButtonDown("Fire1")) {
			RaycastHit clickHit = new RaycastHit();
			Ray clickRay = camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast (clickRay, out clickHit, 3500, layer)){ 
				// Toggling only when the other arm exists keeps a lone left arm firing on every
				// click.
				if(hasRightArm)
					side = !side;
				leftLook = clickHit.point;
				leftParent.transform.LookAt(clickHit.point);
				leftArm.animation.Play("projectile");
			}
		}
	}
	
	void playRightArm() {
		if(Input.GetButtonDown("Fire1")) {
			RaycastHit clickHit = new RaycastHit();
			Ray clickRay = camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast (clickRay, out clickHit, 3500, layer)){ 
				Debug.Log("BAM IMA "+clickHit.transform.name+clickHit.point);
				if(hasLeftArm)
					side = !side;
				rightLook = clickHit.point;
				rightParent.transform.LookAt(clickHit.point);
				rightArm.animation.Play("projectile");
			}
		}
	}
	
	void idleArm() {
		if(leftArm.animation.IsPlaying("idle")) {
			// While idle the aim eases back to defaultLook; at 60 frames per second each frame
			// closes about 3% of the remaining gap.
			leftLook = Vector3.Lerp(leftLook, defaultLook, Time.deltaTime * 2f);
			leftParent.transform.LookAt(leftLook);
		} else if(!leftArm.animation.isPlaying) {
			leftArm.animation.CrossFade("idle");
		}
		if(hasRightArm) {
            if(rightArm.animation.IsPlaying("idle")) {
				rightLook = Vector3.Lerp(rightLook, defaultLook, Time.deltaTime * 2f);
				rightParent.transform.LookAt(rightLook);
			} else if(!rightArm.animation.isPlaying) {
				rightArm.animation.CrossFade("idle");
			}
		}
	}
	
	void PlayAnim(GameObject arm,string clip) {
		if(clip == "my-projectile") {
			arm.animation.Play(clip);
		} else {
			arm.animation.Play(clip);
		}
	}
	
	public void InitiateArms(bool leftArm, bool rightArm) {
		this.hasLeftArm = leftArm;
		this.hasRightArm = rightArm;
		// Only a lone left arm starts on the left; otherwise the right arm fires first.
		if(leftArm && !rightArm)
			side = true;
		else
			side = false;
	}
	
	public void Stop() {
		spideyCanShoot = false;
	}
}
