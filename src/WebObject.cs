/*
 * Flying obstacle that picks its sound, damage and score from the first letter of its GameObject
 * name, then faces the SpideyArms object and is pushed forward with the shared
 * SpawnObject.objectSpeed force. Touching a layer 12 collider costs damageValue points, plays the
 * injury reaction and removes it. Zombify, called when a web hits, awards scoreValue and plays the
 * hit clip and sound, and Update removes it once that clip ends. isZombie keeps each object from
 * scoring twice or doing damage after being hit.
 */
using UnityEngine;

public class WebObject : MonoBehaviour {


	private bool isZombie = false;
	private int scoreValue;
    private int damageValue;

    private GameObject SpideyCam;

	[SerializeField]
	private Animation animMe;
	[SerializeField]
	private AudioClip ChairSound;
	[SerializeField]
	private AudioClip VialySound;
	[SerializeField]
	private AudioClip MicroSound;
    [SerializeField]
    private AudioClip FlaskSound;
    [SerializeField]
    private AudioClip TestySound;

    private AudioSource aSource;

    public SpawnObject spawner;

	// Use this for initialization
	void Start () 
	{

        SpideyCam = GameObject.Find("SpideyCam");
        GameObject target = GameObject.Find("SpideyArms");

        aSource = gameObject.GetComponent<AudioSource>();
        
        gameObject.layer = 13;
        isZombie = false;
		
		// Instantiated clones keep the prefab name with "(Clone)" appended, so e.g. "Vial(Clone)"
		// gives 'V': worth 30 points and 2 damage, against 10 and 1 for the other four.
		switch( gameObject.name[0] ) 
		{
		    case 'M':
				aSource.clip = MicroSound;
                damageValue = 1;
                scoreValue = 10;
		        break;
			    
		    case 'C':
				aSource.clip = ChairSound;
                damageValue = 1;
                scoreValue = 10;
		        break;
		    case 'V':
		        aSource.clip = VialySound;
        		damageValue = 2;
                scoreValue = 30;
		        break;
            case 'T':
                aSource.clip = TestySound;
                damageValue = 1;
                scoreValue = 10;
                break;
            case 'F':
                aSource.clip = FlaskSound;
                damageValue = 1;
                scoreValue = 10;
                break;
		    default:
                // Destroy takes effect at the end of the frame, so the rest of Start still runs
                // for an unknown name.
                Destroy(gameObject);
		        break;
		}

        aSource.loop = false;

		animMe["idle"].wrapMode = WrapMode.Loop;
		animMe["idle"].speed = 1.25f;
		animMe.Play("idle");

        // Aiming first matters because AddRelativeForce pushes along the object's own z axis, now
        // pointed 70 units above the target.
        transform.LookAt(target.transform.position + new Vector3(0, 70, 0));
        rigidbody.AddRelativeForce( new Vector3(0f, 0f, SpawnObject.objectSpeed));
        Debug.Log("Speed: " + SpawnObject.objectSpeed);
	}

	void Update () 
	{
        if (isZombie)
        {
            if (animMe.isPlaying)
            {
                return;
            }
            Destroy(gameObject);
        }
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject.layer == 12 && !isZombie) 
		{
            SpideyCam.GetComponent<GameUI>().LosePoints(damageValue);
            SpideyCam.GetComponent<SpideyArmsController>().PlaySpideyInjured();
            Destroy(this.gameObject);
		}
	}

	public void Zombify() 
	{
        if (isZombie)
            return;

        Debug.Log("Zombified : " + aSource.clip.name + " " + aSource.volume );
		isZombie = true;
		animMe.Play("hitLeft");
		aSource.Play();
        SpideyCam.GetComponent<GameUI>().OnKill(scoreValue);
	}
}
