/*
 * Flies the web forward along its local z at 2500 units per second and plays "close" on spawn.
 * Hitting a WebObject or SlingObject tag zombifies the target and plays "open", after which the
 * web is destroyed; it also self-destructs 0.2 s after Start.
 */
using UnityEngine;

public class WebController : MonoBehaviour {

	[SerializeField]
	private Animation webAnim;
	private float speed = 2500;
	private float elapsedTime;
    private bool hasHit;
	
	void Start () 
	{
        hasHit = false;
		webAnim.Play("close");
		elapsedTime = Time.time;
	}
	
	void Update () 
	{
		float moveDistance = speed * Time.deltaTime;
		transform.Translate ( 0, 0, moveDistance, Space.Self);

        if (hasHit && !webAnim.IsPlaying("open"))
            Destroy(this.gameObject);

		// 0.2 s at 2500 units per second limits reach to about 500 units.
		if (Time.time - elapsedTime > .2f )
		{
			Debug.Log ("Nooooo, WHY ! ");
			Destroy (this.gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "WebObject") 
		{
			other.gameObject.GetComponent<WebObject>().Zombify();
			webAnim.Play("open");
            hasHit = true;
		}
        else if (other.tag == "SlingObject")
        {
            other.gameObject.GetComponent<MediKit>().Zombify();
            webAnim.Play("open");
            hasHit = true;
        }
	}
}
