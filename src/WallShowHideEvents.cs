/*
 * Fades a wall in and out as coroutines. ShowWall enables the wall, sets its alpha to 0, eases it
 * toward 1 by a fraction 4 * deltaTime each frame, snaps it to 1 and only then enables the shadow.
 * HideWall disables the shadow first, eases the alpha toward 0, snaps it to 0 and then disables
 * the renderer.
 */
using UnityEngine;
using System.Collections;

public class WallShowHideEvents : MonoBehaviour {
	
		public Renderer wallRenderer;
		public Renderer wallShadowRenderer;

		
		IEnumerator ShowWall(){
			
				Debug.Log("ShowWall()");
				wallRenderer.enabled = true;
				
				Color sourceColor = new Color(wallRenderer.material.color.r, wallRenderer.material.color.g, wallRenderer.material.color.b, 0);
				wallRenderer.material.color = sourceColor;
	
				Color targetColor = new Color(wallRenderer.material.color.r, wallRenderer.material.color.g, wallRenderer.material.color.b, 1);
				
				// Lerp only approaches the target, so the loop stops at 0.9 and the next line
				// snaps to full alpha. At 60 fps the first frame goes from 0 to about 0.067.
				while(wallRenderer.material.color.a < 0.9f){
						wallRenderer.material.color = Color.Lerp(wallRenderer.material.color, targetColor, Time.deltaTime * 4);
						Debug.Log(wallRenderer.material.color);
						yield return null;
				}
				
				wallRenderer.material.color = new Color(targetColor.r, targetColor.g, targetColor.b, 1);
				Debug.Log("Done enabling wall...");
				wallShadowRenderer.enabled = true;
		}
		
		IEnumerator HideWall(){
				Debug.Log("HideWall()");
				Color targetColor = new Color(wallRenderer.material.color.r, wallRenderer.material.color.g, wallRenderer.material.color.b, 0);
				wallShadowRenderer.enabled = false;
				
				// The same cut-off applies at 0.1, after which alpha is set to exactly 0 and the
				// renderer is hidden.
				while(wallRenderer.material.color.a > 0.1f){

						wallRenderer.material.color = Color.Lerp(wallRenderer.material.color, targetColor, Time.deltaTime * 4);
						
						yield return null;
				}
				wallRenderer.material.color = new Color(targetColor.r, targetColor.g, targetColor.b, 0);
				wallRenderer.enabled = false;
		}
}
