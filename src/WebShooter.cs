/*
 * Keeps this shooter's rotation matched to its parent and spawns one WebModel at
 * webshooterPosition once the arm's "projectile" clip passes half its normalized time.
 * alreadyFired resets only when the clip stops, so each play fires at most once.
 */
using UnityEngine;

public class WebShooter : MonoBehaviour {

	[SerializeField]
	private GameObject WebModel;
	[SerializeField]
	private GameObject parent;
	[SerializeField]
	private Animation theArm;
    public Transform webshooterPosition;
    private float fireAtNormalizedTime;
    private bool alreadyFired;

	// Use this for initialization
	void Start () 
	{
        fireAtNormalizedTime = .5f;
        alreadyFired = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
        transform.rotation = parent.transform.rotation;

		if (theArm.IsPlaying("projectile")) 
		{
			if (!alreadyFired)
			{
				if(theArm["projectile"].normalizedTime > fireAtNormalizedTime)
				{
					alreadyFired = true;
					Instantiate(WebModel, webshooterPosition.position, parent.transform.rotation);
				}
			}
		}
		else
            alreadyFired = false;
	}
}
