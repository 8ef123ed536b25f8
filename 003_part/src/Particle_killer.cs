/*
 * Starts the attached particle emitter, then destroys the object after the emitter's maxEnergy
 * seconds.
 */
using UnityEngine;

[System.Serializable]
public class Particle_killer : MonoBehaviour {

	public Particle_killer() {
		// constructor
	}

	public virtual void Start ()
	{
		this.particleEmitter.emit = true;
		Destroy(this.gameObject, this.particleEmitter.maxEnergy);
	}

	public virtual void Main ()
	{
	}
}
