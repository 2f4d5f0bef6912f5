/*
 * Plays a randomly chosen tap clip when the screen is pressed in aquarium mode, at most once per
 * tapDurationSec and not while a clip is still sounding, reading the mode and input style from
 * GameController.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlassTapSource : MonoBehaviour
{
	private AudioSource glassTapSource;
	public List<AudioClip> glassTapClips;
	public float tapDurationSec = 0.5f;
	private float _nextAvailableTapTime = 0;

	void Start ()
	{
		glassTapSource = GetComponent<AudioSource>();
	}

	void Update ()
	{
		if (Time.time > _nextAvailableTapTime &&
		     GameController.Instance.GameMode == GameController.GameModes.AQUARIUM)
		{
			if (!GameController.Instance.MultiTouch)
			{
				if (Input.GetMouseButton(0) && !glassTapSource.isPlaying)
				{
					// Integer Random.Range excludes its maximum, so every clip index can be
					// picked.
					glassTapSource.PlayOneShot(glassTapClips[Random.Range(0,glassTapClips.Count)]);
					_nextAvailableTapTime = Time.time + tapDurationSec;
				}
			}
			else
			{
				if (Input.touchCount > 0 && !glassTapSource.isPlaying)
				{
					glassTapSource.PlayOneShot(glassTapClips[Random.Range(0,glassTapClips.Count)]);
					_nextAvailableTapTime = Time.time + tapDurationSec;
				}
			}
		}
	}
}
