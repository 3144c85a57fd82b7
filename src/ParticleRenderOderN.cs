/*
 * Sets only this object's particle system sorting order at Start.
 */
using UnityEngine;

public class ParticleRenderOderN : MonoBehaviour
{
		public int order;
		
		void Start(){
				ParticleSystem particle = gameObject.GetComponent<ParticleSystem> ();
				if(particle)
				particle.renderer.sortingOrder = order;
		}
}
