/*
 * Pickup that, when touched by the player or the cart, applies its power, plays a pooled effect
 * and returns itself to its pickup pool.
 */
using UnityEngine;
using Holoville.HOTween;

public class PowerUpIcon : MonoBehaviour {

	public int powerId;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"||other.tag == "Cart"){
			GameController.instance.UsePower(powerId,true);

			GameObject effect = GameController.instance.effectsPool[5].GetElement(1.5f);
			effect.transform.position = transform.position;
			// Legacy effects need Emit called on the root and on each direct child that has an
			// emitter.
			if(GameController.instance.effectsPool[5].isLegacyParticles){
				effect.GetComponent<ParticleEmitter>().Emit();
				foreach(Transform particle in effect.transform){
					if(particle.gameObject.GetComponent<ParticleEmitter>()){
						particle.gameObject.GetComponent<ParticleEmitter>().Emit();
					}
				}
			}

			// Tweens are killed before release; an icon that the pool does not own is just
			// deactivated.
			HOTween.Kill(transform);
			if(GameController.instance.pickupsPool[powerId].Contains(gameObject)){
				GameController.instance.pickupsPool[powerId].ReleaseElement(gameObject,true,-1);
			}
			else{
				gameObject.SetActive(false);
			}
		}
	}
}
