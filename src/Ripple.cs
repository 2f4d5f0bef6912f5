using UnityEngine;


// A Ripple always starts at a given center of type Vector2, and has to have at least the following properties:
// when and where it starts: epoch and _centerInPixels
// how far it reached already and how far it should maximally reach: Radius and _finalRadius
// the load on a point: maxHeight
// when it should stop expanding: epoch
// and the sizes of the render textures
[System.Serializable]
public class Ripple {
    public float Radius { get; private set; }
    public bool OkayToDestroy { get; private set; }

    private Vector2 _centerInPixels;
    private float _maxHeight;
    private float _speedPxlPerSec;
    private float _lengthInPixels;

    private int _textureWidth;
    private int _textureHeight;

    private float _finalRadius;
    private float _epoch;

    Color32[] colorArray;

    public Ripple(Vector2 centerInPixels, float maxHeight,
                    float speedPxlPerSec, float lengthInPixels,
                    int textureWidth, int textureHeight) {
        this.Radius = 0;
        this._centerInPixels = centerInPixels;
        this._maxHeight = maxHeight;
        this._speedPxlPerSec = speedPxlPerSec;
        this._lengthInPixels = lengthInPixels;
        this._textureWidth = textureWidth;
        this._textureHeight = textureHeight;
        colorArray = new Color32[_textureWidth * _textureHeight];

        //how far the ripple will travel before becoming zero
        //figure out maximum possible path with some slop
        _finalRadius = textureWidth + lengthInPixels - _centerInPixels.x;
        float hypotenuseLocation = _centerInPixels.x + lengthInPixels;
        if (hypotenuseLocation > _finalRadius) {
            _finalRadius = hypotenuseLocation;
        }//if
        hypotenuseLocation = textureHeight + lengthInPixels - _centerInPixels.y;
        if (hypotenuseLocation > _finalRadius) {
            _finalRadius = hypotenuseLocation;

        }//if
        hypotenuseLocation = _centerInPixels.y + lengthInPixels;
        if (hypotenuseLocation > _finalRadius) {
            _finalRadius = hypotenuseLocation;
        }//if
        // 1.415 is just above sqrt(2), which covers the diagonal to the farthest corner. For a
        // 32x32 texture with the center at 0,0, the value is (32 + 7.5) * 1.415 ≈ 55.9.
        _finalRadius *= 1.415f; // multiply a little bit to make it really bigger before it disappears

		// Uses fixed time because UpdateRipple is driven from FixedUpdate, so the radius grows in
		// step with the physics clock.
		_epoch = Time.fixedTime;
    }//constructor


	// called in RippleEffect every FixedUpdate to update a ripple
	public bool UpdateRipple() {
		// The radius is derived from elapsed time rather than accumulated, so skipped or extra
		// steps do not drift. At 40 px/s after 0.5 s, the radius is 20.
		Radius = _speedPxlPerSec * (Time.fixedTime - _epoch);
		// remove the ripple if it exceeds its final Radius
		if (Radius > _finalRadius) {
			return false;
		}//if
		// get how large (squared) the ripple is (squared is faster to calculate)
		float squareSiz = Radius * Radius;

		// define three more squared sizes for r<R/4, R/4<r<3R/4 and 3R/4>r
		float square14 = 0;
		// Each inner bound stays at 0 until the ring has grown past that fraction of its length,
		// so a young ring has fewer bands.
		float thisSize = Radius - _lengthInPixels / 4;
		if (thisSize > 0) { // radius-R/4 > 0
			square14 = thisSize * thisSize;
		}//if
		float square34 = 0;
		thisSize = Radius - 3*_lengthInPixels / 4;
		if (thisSize > 0) { // radius-3R/4 > 0
			square34 = thisSize * thisSize;
		}//if
		float squareCoeff = 0;
		thisSize = Radius - _lengthInPixels;
		if (thisSize > 0) { // radius-R > 0; thisSize in thiscase R
			squareCoeff = thisSize * thisSize;
		}//if

		// precompute the square roots
		// so don't have to calculate them over and over again
		float sqrtSiz = Mathf.Sqrt(squareSiz);
		float sqrt14 = Mathf.Sqrt(square14);
		float sqrt34 = Mathf.Sqrt(square34);

		for (int i = 0; i < _textureHeight; i++) {
			for (int j = 0; j < _textureWidth; j++) {

				// Column j is measured against center.x and row i against center.y, which matches
				// the buffer index i * width + j.
				float distSquared = (_centerInPixels.x - j)*(_centerInPixels.x - j) + (_centerInPixels.y - i)*(_centerInPixels.y - i);

				// check if distance squared to the point is bigger than the radius squared
				if (distSquared > squareSiz) {
					// set point back to normal, which is when all colors have a value of 128.
					// 128 acts as 0 for my values.
					colorArray[i*_textureWidth + j] = new Color32(128, 128, 128, 128);
					continue;
				}//if
				// check if distance squared to point is between Radius and Radius-R/4
				else if (squareSiz >= distSquared && distSquared >= square14) {
					// calculate the relative size r/R
					float thisSqrt = Mathf.Sqrt(distSquared);
					// Outer quarter of the ring. The slope rises from flat toward +(maxHeight -
					// 0.5) along the direction from the pixel to the center, reaching full slope a
					// quarter length inside the edge.
					float alpha = Mathf.SmoothStep(128, (_maxHeight - 0.5f)*(_centerInPixels.x - j)/thisSqrt + 128, 4*(sqrtSiz - thisSqrt) / _lengthInPixels);
					float green = Mathf.SmoothStep(128, (_maxHeight - 0.5f)*(_centerInPixels.y - i)/thisSqrt + 128, 4*(sqrtSiz - thisSqrt) / _lengthInPixels);
					colorArray[i*_textureWidth + j] = new Color32(128, (byte)green, 128, (byte)alpha);
				}//else if
				// check if distance squared to point is between Radius-R/4 and Radius-3R/4
				else if (square14 > distSquared && distSquared >= square34) {
					float thisSqrt = Mathf.Sqrt(distSquared);
					// Calculate how much it has to blend towards -maxHeight on the upper half, and towards maxHeight in the lower half
					float alpha = Mathf.SmoothStep((_maxHeight - 0.5f) * (_centerInPixels.x - j) / thisSqrt + 128, (0.5f - _maxHeight) * (_centerInPixels.x - j)/thisSqrt + 128, 2 * (sqrt14 - thisSqrt)/ _lengthInPixels);
					float green = Mathf.SmoothStep((_maxHeight - 0.5f)*(_centerInPixels.y - i)/thisSqrt + 128, (0.5f - _maxHeight)*(_centerInPixels.y - i)/thisSqrt + 128, 2*(sqrt14 - thisSqrt)/ _lengthInPixels);
					//shade continue as start point R/4>=r value
					colorArray[i*_textureWidth + j] = new Color32(128, (byte)green, 128, (byte)alpha);
				}//else if
				// check if distance squared to point is between Radius-3R/4 and Radius-R, that is bigger than coefficient squared/ is outside of the range for going towards _maxHeight first and -_maxHeight second
				else if (square34 > distSquared && distSquared > squareCoeff) {
					float thisSqrt = Mathf.Sqrt(distSquared);
					// blend start towards becoming 0 again; stops at -_maxHeight or _maxHeight
					float alpha = Mathf.SmoothStep((0.5f - _maxHeight) * (_centerInPixels.x - j) / thisSqrt + 128, 128, 4 * (sqrt34 - thisSqrt) / _lengthInPixels);
					float green = Mathf.SmoothStep((0.5f - _maxHeight)*(_centerInPixels.y - i)/thisSqrt + 128, 128, 4*(sqrt34 - thisSqrt) / _lengthInPixels);
					colorArray[i*_textureWidth + j] = new Color32(128, (byte)green, 128, (byte)alpha);

				}//else if
				// reset pixel if it's inside the coefficient squared, so outside of that effects difference of -_maxHeight and _maxHeight
				else if (squareCoeff >= distSquared) {
					// Inside the trailing edge the surface is already flat again.
					colorArray[i*_textureWidth + j] = new Color32(128, 128, 128, 128);
				}//else if
			}//for j
		}//for i

		// True keeps the ripple alive. Its colorArray now holds this step's values for
		// RippleEffect to sum.
		return true;
	}//UpdateRipple()


    // return the TextureWidth*TextureHeight array with colors of each pixel
    public Color32[] GetColor32Array() {
        return colorArray;
    }//GetColor32Array

}//class Ripple
