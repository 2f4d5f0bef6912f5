/*
 * Rolls the model about its local z each fixed step: a slow sine sway plus an extra roll. The
 * extra roll eases to ±90 degrees when Captured turns true and back to zero when it turns false.
 */
using UnityEngine;

public class FishNonanimatedLocalMovement : MonoBehaviour {

	public float RollAmplitude = 12;
	public float RollFreqRadPerSecond = 0.5f;
	public bool Captured = false;
	public float CapturedTransitionTimeSec = .2f;

	private bool _previousFrameCapturedState = false;
	private float _transitionStartTime = 0;
	private bool _right_leftRoll = false;
	
	// Use this for initialization
	void Start () {
		Captured = false;
		_previousFrameCapturedState = false;
		// Starting one transition time in the past means the first step is already past the ease,
		// so the fish begins unrolled.
		_transitionStartTime = Time.fixedTime - CapturedTransitionTimeSec;
	}
	
	void FixedUpdate () {
		float nonCapRoll = RollAmplitude*Mathf.Sin(RollFreqRadPerSecond*(Time.fixedTime-_transitionStartTime));

		if (Captured != _previousFrameCapturedState)
		{
			// Just transitioned
			_transitionStartTime = Time.fixedTime;

			if (Captured)
			{
					// The side is picked at random on each capture and kept for the release ease.
					_right_leftRoll = UnityEngine.Random.value > .5f;
			}
		}
		float capturedRoll;
		if (Captured)
		{
			// SmoothStep clamps the fraction, so after 0.2 s the roll holds at ±90.
			capturedRoll = Mathf.SmoothStep(0, (_right_leftRoll?1:-1)*90, (Time.fixedTime - _transitionStartTime) / CapturedTransitionTimeSec);
		}
		else
		{
			capturedRoll = Mathf.SmoothStep((_right_leftRoll?1:-1)*90, 0, (Time.fixedTime - _transitionStartTime) / CapturedTransitionTimeSec);
		}
		transform.localEulerAngles = Vector3.forward*
			(nonCapRoll + capturedRoll);

		_previousFrameCapturedState = Captured;
	}
}
