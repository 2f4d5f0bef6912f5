using UnityEngine;

/// <summary>
/// Removes its object once every child particle system has finished.
/// </summary>
public class GrabParticleSystem : MonoBehaviour
{
	private ParticleSystem[] particleSystems;

	// Use this for initialization
	void Start ()
	{
		particleSystems = this.GetComponentsInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool stillPlaying = false;
		foreach (ParticleSystem thisPS in particleSystems)
		{
			if (thisPS.IsAlive())
			{
				stillPlaying = true;
			}
		}
		// With no child systems stillPlaying stays false and the object is destroyed on the first
		// Update.
		if (!stillPlaying)
		{
			Destroy(this.gameObject);
		}
	}
}
