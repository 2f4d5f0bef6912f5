/*
 * Starts the attached AudioSource once, at startup.
 */
using UnityEngine;

public class BubbleSource : MonoBehaviour {

	private AudioSource bubbleSource;

	// Use this for initialization
	void Start () {
		bubbleSource = GetComponent<AudioSource> ();

		bubbleSource.Play ();
	}
}
