/*
 * Drives the two arm models: entrance, idle, injury and broken-device clips, plus aiming and
 * firing. Once PlaySpideyArmsEntrance has run and shooting is allowed, Update routes each Fire1
 * click to the arm whose turn it is. A ray from this object's camera through the mouse that hits
 * layer 14 within 3500 units turns that arm's parent toward the hit point and plays "projectile",
 * the clip WebShooter watches to spawn a web. InitializeArms must set which arms exist first: a
 * missing arm gets the damaged clips and the turn never passes to it.
 */
using UnityEngine;
using System.Collections;

public class SpideyArmsController : MonoBehaviour {

    public AudioSource altAudioSource;
    public AudioClip spideyImpactAudio1;
    public AudioClip spideyImpactAudio2;

    public GameObject leftParent;
    public GameObject rightParent;
    public GameObject leftArm;
    public GameObject rightArm;

    /// <summary>
    /// Bit 14 only, so the aim ray ignores every other layer.
    /// </summary>
    private LayerMask layer = 1 << 14;

    public static Vector3 leftLook;
    public static Vector3 rightLook;

    private Vector3 defaultLook;
    public string spideyEnterAnimationName;
    public string spideyDamagedEnterAnimationName;
    public string spideyInjuryAnimationName;
    public string spideyDeviceDestroyedAnimationName;
    public string spideyIdleAnimationName;
    public string spideyDamagedIdleAnimationName;

    private bool spideyCanShoot;
    /// <summary>
    /// True means the next click fires the left arm; InitializeArms sets the starting side and each
    /// shot flips it only when the other arm exists.
    /// </summary>
    private bool leftSideIsShooting;
    private bool spideyHasEntered;
    private bool webshooterIsBreaking;
    private bool spideyHasShotWeb;
    private bool hasRightArm;
    private bool hasLeftArm;

	// Use this for initialization
	void Start () 
	{
        // Start clears spideyHasEntered, so the entrance must play after Start or Update will not
        // allow shooting.
        spideyCanShoot = true;
        spideyHasEntered = false;
        webshooterIsBreaking = false;
        spideyHasShotWeb = false;

        leftLook = new Vector3(0, 200, 1500);
        rightLook = new Vector3(0, 200, 1500);
        defaultLook = new Vector3(0, 300, 1500);
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!spideyCanShoot || !spideyHasEntered)
            return;

        // With neither arm present neither branch can run, so clicks do nothing.
        if (hasLeftArm && leftSideIsShooting)
            PlayShootLeftArm();
        else if (hasRightArm && !leftSideIsShooting)
            PlayShootRightArm();
	}

    public bool IsSpideyArmsIdle()
    {
        // True as soon as either arm has stopped, not only when both have.
        return (!leftArm.animation.isPlaying || !rightArm.animation.isPlaying);
    }

    public bool IsSpideyEntered()
    {
        return spideyHasEntered;
    }

    public void PlaySpideyArmsEntrance()
    {
        Debug.Log("Playing spidey arms entrance animation... leftarm: " + hasLeftArm + "  rightarm: " + hasRightArm);
        
        
        if (hasRightArm)
            rightArm.animation.CrossFade(spideyEnterAnimationName);
        else
            rightArm.animation.CrossFade(spideyDamagedEnterAnimationName);

        if (hasLeftArm)
            leftArm.animation.CrossFade(spideyEnterAnimationName);
        else
            leftArm.animation.CrossFade(spideyDamagedEnterAnimationName);

        spideyHasEntered = true;
        Debug.Log("spidey has entered.");
    }

    public void PlayIdleArms()
    {
        if (leftArm.animation.IsPlaying(spideyIdleAnimationName) && spideyHasShotWeb)
        {
            // Moves a fraction deltaTime*4 of the remaining distance per call, e.g. about 0.067 at
            // 60 fps, so the aim eases toward defaultLook; this happens only after the first shot.
            leftLook = Vector3.Lerp(leftLook, defaultLook, Time.deltaTime * 4f);
            leftParent.transform.LookAt(leftLook);
        }
        else if (!leftArm.animation.isPlaying)
        {
            if (hasLeftArm)
                leftArm.animation.CrossFade(spideyIdleAnimationName);
            else
            {
                // Random.value is at least 0.2 about 80% of the time, so a missing arm mostly
                // loops the damaged idle and sometimes replays the damaged entrance.
                if (Random.value >= 0.2f)
                    leftArm.animation.CrossFade(spideyDamagedIdleAnimationName);
                else
                    leftArm.animation.CrossFade(spideyDamagedEnterAnimationName);
            }
        }


        if (rightArm.animation.IsPlaying(spideyIdleAnimationName) && spideyHasShotWeb)
        {
            rightLook = Vector3.Lerp(rightLook, defaultLook, Time.deltaTime * 4f);
            rightParent.transform.LookAt(rightLook);
        }
            
        else if (!rightArm.animation.isPlaying)
        {
            if (hasRightArm)
                rightArm.animation.CrossFade(spideyIdleAnimationName);
            else
            {
                if (Random.value >= 0.2f)
                    rightArm.animation.CrossFade(spideyDamagedIdleAnimationName);
                else
                    rightArm.animation.CrossFade(spideyDamagedEnterAnimationName);
            }
              
        }
    }

    public void PlaySpideyInjured()
    {
        leftArm.animation.Play(spideyInjuryAnimationName);
        rightArm.animation.Play(spideyInjuryAnimationName);

        // Returns 0 or 1, so each impact clip has an even chance.
        int rand = Random.Range(0, 2);
        if (rand == 1)
            PlaySound(spideyImpactAudio1, false);
        else
            PlaySound(spideyImpactAudio2, false);
    }

    public IEnumerator PlayWebshooterBreaking()
    {
        webshooterIsBreaking = true;
        leftArm.animation.Play(spideyDeviceDestroyedAnimationName);
        rightArm.animation.Play(spideyDeviceDestroyedAnimationName);

        // Only the left arm's clip is polled; the breaking flag stays true until that clip ends,
        // which IsWebShooterBreaking reports to callers.
        while (leftArm.animation.IsPlaying(spideyDeviceDestroyedAnimationName))
        {
            yield return null;
        }

            
        


        webshooterIsBreaking = false;
    }

    public bool IsWebShooterBreaking()
    {
        return webshooterIsBreaking;
    }

    

	private void PlayShootLeftArm()
	{

        if (Input.GetButtonDown("Fire1"))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 3500, layer))
            {
                // A one-armed setup keeps the turn on the same side so every click still fires.
                if (hasRightArm)
                    leftSideIsShooting = !leftSideIsShooting;

                leftLook = hit.point;
                leftParent.transform.LookAt(hit.point);
                    
                leftArm.animation.Play("projectile");

                if (!spideyHasShotWeb)
                    spideyHasShotWeb = true;
            }
        }
	}

    private void PlayShootRightArm()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 3500, layer))
            {
                if (hasLeftArm)
                    leftSideIsShooting = !leftSideIsShooting;

                rightLook = hit.point;
                rightParent.transform.LookAt(hit.point);

                rightArm.animation.Play("projectile");

                if (!spideyHasShotWeb)
                    spideyHasShotWeb = true;
            }
        }
    }

    private void PlayAnim(GameObject arm, string clip)
    {
        if (clip == "my-projectile")
        {
            arm.animation.Play(clip);
        }
        else
            arm.animation.Play(clip);
    }

    /// <summary>
    /// The bool parameters hide the GameObject fields of the same names inside this method. Only a
    /// left-only setup starts on the left; both arms start on the right.
    /// </summary>
    public void InitializeArms(bool leftArm, bool rightArm)
    {
        hasLeftArm = leftArm;
        hasRightArm = rightArm;
        if (leftArm && !rightArm)
            leftSideIsShooting = true;
        else
            leftSideIsShooting = false;
    }

    public void ArmsCanShoot(bool val)
    {
        spideyCanShoot = val;
    }

    /// <summary>
    /// Reassigning the clip and calling Play restarts the chosen source, cutting off whatever it
    /// was playing.
    /// </summary>
    public void PlaySound(AudioClip clip, bool useAlternateSource)
    {
        AudioSource tempSource;
        if (useAlternateSource)
            tempSource = altAudioSource;
        else
            tempSource = gameObject.GetComponent<AudioSource>();

        Debug.Log("Using " + tempSource + " to play: " + clip);
        tempSource.clip = clip;
        tempSource.loop = false;
        tempSource.Play();
    }
}
