/*
 * Sets the renderer sorting order of every particle system on this object and its children to
 * order at Start.
 */
using UnityEngine;

public class ParticleRenderOder : MonoBehaviour
{
		public int order;
		
		void Start(){
				ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem> ();
				for (int i = 0; i < particles.Length; i++) {
						particles [i].renderer.sortingOrder = order;
				}
				ParticleSystem particle = gameObject.GetComponent<ParticleSystem> ();
				if(particle)
					particle.renderer.sortingOrder = order;
		}
}
