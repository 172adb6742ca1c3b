/*
 * Lets the player fire from two arms in turn. A click casts a ray from this object's camera; on a
 * hit, when the current arm is not already playing "practice-projectile", the hit point is stored
 * as that arm's look target, queued in the static queue that AnimationEvents reads, the parent is
 * aimed at it, the clip plays and the turn passes to the other arm. Each frame an idle arm eases
 * its look target back toward a default point, and an arm that has stopped playing gets "idle"
 * queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Practice : MonoBehaviour {
	
		public GameObject [] parent;
		public GameObject [] arm;
		private GameObject currentArm; 
		public static Vector3 [] lastLook;
		public static int cur;
		public static Queue<Vector3> lastShotPositionQ;
		
		
		private Vector3 defaultLook;
		private bool alreadyEntered;
		
		void Awake(){
			
				// The background music of the scene loader is stopped here, before Start runs.
				SceneLoader.Instance.bgMusic.Stop();
		}
		void Start(){
			
				// The static queue and look targets are rebuilt on every Start, so nothing carries
				// over from an earlier load.
				lastShotPositionQ = new Queue<Vector3>();
				
				cur = 0;
				lastLook = new Vector3[2];
				lastLook[0] = new Vector3(0,200,1500);
				lastLook[1] = new Vector3(0,200,1500);
				defaultLook = new Vector3(0,300,1500);

				
		}
		
		
		void Update () {		
				// alreadyEntered stays false until the first click, so idle arms are not re-aimed
				// before the first shot.
				if(arm[0].animation.IsPlaying("idle") && alreadyEntered){
						lastLook[0] = Vector3.Lerp(lastLook[0], defaultLook, Time.deltaTime * 2);
						parent[0].transform.LookAt(lastLook[0]);
				}
				else if(!arm[0].animation.isPlaying){
						arm[0].animation.CrossFadeQueued("idle");
				}
				
				if(arm[1].animation.IsPlaying("idle") && alreadyEntered){
						lastLook[1] = Vector3.Lerp(lastLook[1], defaultLook, Time.deltaTime * 2);
						parent[1].transform.LookAt(lastLook[1]);
				}
				else if(!arm[1].animation.isPlaying){
						arm[1].animation.CrossFadeQueued("idle");
				}
				
				if(Input.GetButtonDown("Fire1")) {
						alreadyEntered = true;
						RaycastHit hit = new RaycastHit();
						Ray ray = camera.ScreenPointToRay(Input.mousePosition);

						// A click on a busy arm is ignored, and cur does not advance.
						if(Physics.Raycast(ray,out hit) && !arm[cur].animation.IsPlaying("practice-projectile")){

								print ("HIT" + hit.point.z);

								lastLook[cur] = hit.point;
								lastShotPositionQ.Enqueue(hit.point);
								
								parent[cur].transform.LookAt(hit.point);
								
								arm[cur].animation.Play("practice-projectile");
								// Toggles 0 and 1, so the two arms alternate shots.
								cur  = 1 - cur;
						}
				
				} 
		}
		
}
