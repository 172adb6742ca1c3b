/*
 * Plays a web shot. Start deactivates every rig and adds an AudioSource holding the web clip that
 * doesn't play on awake. FireWeb activates the web object and plays its "web" clip. FadeOutWeb
 * lerps the alpha down by a fraction 5 * deltaTime each frame until it drops below 0.01, then
 * deactivates the web.
 */
using UnityEngine;
using System.Collections;

public class SpideyShootingAnimationEvents : MonoBehaviour {
	
		public Transform webAnimation;
		public AudioClip webAudio;
		public Renderer webRenderer;
		public GameObject [] rigs;
		
		private AudioSource audioSource;
		void Start(){
			
			foreach(GameObject go in rigs){
				go.SetActiveRecursively(false);
			}
			
			//attach audio source of any web playing
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = webAudio;
			audioSource.playOnAwake = false;
		}
		
		void FireWeb(){
				webAnimation.gameObject.SetActiveRecursively(true);
				webAnimation.animation.Play("web");

		}
		
		void PlayWebAudio(){
				audioSource.Play();
		}

		
		IEnumerator FadeOutWeb(){
				Color c = webRenderer.material.color;
				while(webRenderer.material.color.a > 0.01f){
						print(webRenderer.material.color.a);
						webRenderer.material.color = Color.Lerp(webRenderer.material.color, new Color(1,1,1,0), Time.deltaTime * 5);
						yield return null;
				}
				
				webAnimation.gameObject.SetActiveRecursively(false);
				// Restores the color saved before the fade, so the next shot starts opaque.
				webRenderer.material.color = c;
		}
}
