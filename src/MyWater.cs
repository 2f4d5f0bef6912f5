/*
 * Animates a normal map for the material of EffectPlane. Each frame it fills a pixel array with
 * two cosine waves, one along x and one along y, writes it into one of two textures in turn and
 * binds that texture as _BumpMap. Start derives the wave constants, and OnDestroy frees the
 * textures.
 */
using UnityEngine;

public class MyWater : MonoBehaviour 
{

	public GameObject EffectPlane;
	private Renderer _waveRenderer;
	public int TextureHeight = 32;
	public int TextureWidth = 32;
	private Texture2D[] _my2dTextures;
	private int _activeFrameBuffer;
	private Color32[] _colorArray;

	public float WavelengthVerticalNormalized;
	public float WavespeedVerticalNormalizedPerSec;
	public float WaveAmplitudeVertical;
	private float _angFreqHorizontal;
	private float _angFreqVertical;
	private float _angWaveNumHorizontal;
	private float _angWaveNumVertical;
	public float WavelengthHorizontalNormalized;
	public float WavespeedHorizontalNormalizedPerSec;
	public float WaveAmplitudeHorizontal;

	// Use this for initialization
	void Start () 
	{
		_my2dTextures = new Texture2D[2];
		_my2dTextures[0] = new Texture2D(TextureWidth, TextureHeight);
		_my2dTextures[1] = new Texture2D(TextureWidth, TextureHeight);
		
		_waveRenderer = EffectPlane.GetComponent<Renderer>();
		
		_colorArray = new Color32[TextureHeight*TextureWidth];

		_angFreqHorizontal = Mathf.PI*2.0f * WavespeedHorizontalNormalizedPerSec / WavelengthHorizontalNormalized;
		_angFreqVertical = Mathf.PI*2.0f * WavespeedVerticalNormalizedPerSec / WavelengthVerticalNormalized;

		// Wavelengths are fractions of the texture size: a horizontal wavelength of 0.5 on a
		// 32-wide texture gives a wave number of 2π/16, one cycle every 16 pixels.
		_angWaveNumHorizontal = Mathf.PI*2.0f / (WavelengthHorizontalNormalized * TextureWidth);
		_angWaveNumVertical = Mathf.PI*2.0f / (WavelengthVerticalNormalized * TextureHeight);
	}

	void OnDestroy()
	{
		if (_my2dTextures != null)
		{
			if (_my2dTextures[0] != null)
			{
				Destroy(_my2dTextures[0]);
			}
			if (_my2dTextures[1] != null)
			{
				Destroy(_my2dTextures[1]);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Alternates the two textures, so the one being written is not the one bound last frame.
		_activeFrameBuffer = (_activeFrameBuffer + 1) % 2;

		for (int y = 0; y < TextureHeight; y++)
		{
			for (int x = 0; x < TextureWidth; x++)
			{
				// Row-major index, rows laid out one after another as SetPixels32 expects.
				int index = x + TextureWidth*y;
				// Each channel is 128 plus the scaled cosine, clamped before the byte cast, which
				// would otherwise wrap; amplitude 1 gives 0 to 256, and 256 becomes 255.
				int varyingChannel = byteClamp(128 + (int)(128.0f * WaveAmplitudeHorizontal * Mathf.Cos(_angFreqHorizontal*Time.time + _angWaveNumHorizontal*x)));
				int constantChannel = byteClamp(128 + (int)(128.0f * WaveAmplitudeVertical * Mathf.Cos(_angFreqVertical*Time.time + _angWaveNumVertical*y)));
				Color32 pixelColor;
				// With no reported orientation, the horizontal wave moves from red into alpha.
				if (Input.deviceOrientation != DeviceOrientation.Unknown)
				{
					pixelColor = new Color32 ((byte)varyingChannel, (byte)constantChannel, 128, 128);
				}
				else
				{
					pixelColor = new Color32 (128, (byte)constantChannel, 128, (byte)varyingChannel);
				}

				_colorArray[index] = pixelColor;
			}
		}

		_my2dTextures[_activeFrameBuffer].SetPixels32(_colorArray);
		_my2dTextures[_activeFrameBuffer].Apply();

		_waveRenderer.material.SetTexture( "_BumpMap", _my2dTextures[_activeFrameBuffer] );
	}

	private int byteClamp(int input)
	{
		if (input <= 0)
		{
			return 0;
		}
		if (input >= 255)
		{
			return 255;
		}
		return input;
	}
}
