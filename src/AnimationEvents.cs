/*
 * Shows and hides the web meshes while the "sling" animation plays, checked every frame from
 * Update by comparing the clip's normalized time with two thresholds. When the web is hidden and
 * no object named "Spawner" exists, a web decal is spawned at the oldest shot position that
 * Practice queued, with a random roll, then faded out and destroyed. The other private methods
 * switch the visibility of the objects and meshes in the two lists and are not called from this
 * class.
 */
using UnityEngine;
using System.Collections;

public class AnimationEvents : MonoBehaviour {

	public GameObject [] objList;
	public GameObject [] meshList;
	public GameObject webPrefab;
	public GameObject parent;
	
	private bool webIsOn;
	private float slingValueBegin = 0.24f;
	private float slingValueEnd = 0.64f;
	
	private void ShowWeb(){
			foreach(GameObject go in meshList){
					go.renderer.enabled = true;
			}
			print("SHOW");
	}
	private IEnumerator HideWeb(){
			foreach(GameObject go in meshList){
					go.renderer.enabled = false;
			}
			if(GameObject.Find("Spawner") == null){
					// Dequeue throws if the queue is empty, so each hide needs a shot that
					// Practice enqueued first. Shots are consumed oldest first.
					GameObject web = Instantiate(webPrefab, Practice.lastShotPositionQ.Dequeue(), Quaternion.Euler(new Vector3(0,0,Random.Range(0f,359f)))) as GameObject;
					Renderer webRenderer = web.GetComponentInChildren<Renderer>();
					yield return new WaitForSeconds(0.8f);
					while(webRenderer.material.color.a > 0.01f){
							// Each frame this moves the color a fraction Time.deltaTime * 2 of the
							// remaining way to transparent. At 60 fps that is about 0.033, so
							// alpha goes from 1 to about 0.967 on the first frame and only
							// approaches zero, which is why the loop stops below 0.01.
							webRenderer.material.color = Color.Lerp(webRenderer.material.color, new Color(1,1,1,0), Time.deltaTime * 2);
							yield return null;
					}
					Destroy(web);
			}
	}
	
	private void checkSling(){
			if(!animation.IsPlaying("sling")){
					return;
			}
			
			// With the thresholds 0.24 and 0.64, a time of 0.3 shows the web and a later time of
			// 0.7 hides it.
			float normTime = animation["sling"].normalizedTime;
			// webIsOn makes each sling show the web once and hide it once, one decal per shot.
			if(normTime > slingValueEnd){
					if(webIsOn){
							Debug.Log("Will you hide silly you ?");
							webIsOn = false;
							StartCoroutine(HideWeb());
					}
					return ;
			}
			if(!webIsOn && normTime > slingValueBegin){
					Debug.Log("Will you appear sily you ?");
					webIsOn = true;
					ShowWeb();
					return ;
			}
	}
	
	private void ShowSpidey(){
			foreach(GameObject go in meshList){
					go.renderer.enabled = true;
					Debug.LogWarning("ENABLE SPIDEY");
			}
	}
	
	private void ShowSpideyObjects(){
			foreach(GameObject go in objList){
					go.SetActiveRecursively(true);
					Debug.LogWarning("ENABLE SPIDEY OBJS");
			}
			// This needs at least four entries in meshList, and HideSpideyObjects below indexes
			// entries 0 and 1.
			meshList[2].SetActiveRecursively(false);
			meshList[3].SetActiveRecursively(false);
	}
	
	private void HideSpideyObjects(){
			foreach(GameObject go in objList){
					go.SetActiveRecursively(false);
					Debug.LogWarning("DISABLE SPIDEY OBJS");
			}
			meshList[0].renderer.enabled = false;
			meshList[1].renderer.enabled = false;
	}
	
	void Update () {
			checkSling();
			
	}
}
