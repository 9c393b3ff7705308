/*
 * Swings an object around a horizontal axis through a pivot. The swing follows a sine wave,
 * shifted in phase by where the pivot lies along the wind direction and scaled by a sample from a
 * noise texture. Awake, OnEnable and Setup record the rest pose. LateUpdate resets to that pose
 * before applying a new swing, so the offsets never add up from frame to frame. OnEnable and
 * OnDisable raise register and unregister events on the global event hub, and OnDisable also puts
 * the rest pose back. This class reads SwayTime but never advances it.
 */
using UnityEngine;

public class AmbientSway : MonoBehaviour {
	
	public float WindSpeed = 1.0f;
	public float WindStretch = 1.0f;
	public float WindForce = 1.0f;
	public float HeightDelay = 1.0f;
	[Range(0, 360)]
	public float WindDirection = 0;
	[Range(0.0f, 1.0f)]
	public float BendBack = 0.25f; 

	public Texture2D Noise;
	public float WindNoiseScale = 1.0f;
	public float WindNoiseSpeed = 1.0f;
	public float Percent;

	public float SwayTime = 0;
	public Vector3 Pivot;
	/// <summary>
	/// Stays 0 until Setup is called. That pins noiseSwing at its 0.01 floor and keeps the swing
	/// angle tiny.
	/// </summary>
	float _Rigidity = 0.0f;

	private Vector3 _DefaultPosition;
	private Quaternion _DefaultRotation;

	void Awake () {
		_DefaultPosition = transform.localPosition;
		_DefaultRotation = transform.localRotation;
	}

	void LateUpdate () {

		// With no noise texture, the transform is not reset or moved at all.
		if (Noise == null) return;

		// The rest pose is restored first, so the swing below starts from the rest pose each frame
		// instead of from last frame's swing.
		transform.localPosition = _DefaultPosition;
		transform.localRotation = _DefaultRotation;

		var direction = WindDirection * Mathf.Deg2Rad;

		// Scales the phase lag by flexibility, so a rigid pivot (_Rigidity 0) gets no lag.
		var heightDelay = HeightDelay * _Rigidity;
		// Projects the pivot onto the wind direction and divides by WindStretch. Pivots further
		// downwind lag in phase, so neighbours sway out of step.
		var windPerc = (Mathf.Sin(direction) * Pivot.x + Mathf.Cos(direction) * Pivot.z) / WindStretch;

		var windTime = WindNoiseSpeed * SwayTime;
		// The noise U coordinate scrolls with time, while V below depends only on the pivot.
		var windX = (Pivot.x / WindNoiseScale) * windTime;
		// Keeps only the fractional part, for example 2.75 becomes 0.75. Negative values stay in
		// (-1, 0].
		windX = windX - (int)windX;
		var windZ = (Pivot.z / WindNoiseScale);
		windZ = windZ - (int)windZ;

		var WindIntensity = Noise.GetPixelBilinear(windX, windZ);

		// Example: with intensity 0.8, force 1, _Rigidity 0.5 and Percent 1, the amplitude is 0.4
		// and swing runs from -0.4 to 0.4.
		var swing = Mathf.Sin(SwayTime * WindSpeed + windPerc - heightDelay) * WindIntensity.r * WindForce * _Rigidity * Percent; 
		var noiseSwing = Mathf.Clamp(WindIntensity.r * WindForce * _Rigidity * Percent, 0.01f, 1.0f);
	
		// Maps swing from [-noiseSwing, noiseSwing] onto [0, 1]. Mathf.Lerp clamps values outside
		// that range.
		var bendPerc = (swing + noiseSwing) / (noiseSwing * 2);
		// With noiseSwing 0.4 and BendBack 0.25, the final angle moves between 0.1 and 0.4
		// radians. It leans with the wind and never swings back past upright.
		swing = Mathf.Lerp(noiseSwing * BendBack, noiseSwing, bendPerc);

		// A horizontal unit axis, as the rotation matrix below needs for a pure rotation.
		var localAxis = new Vector3(Mathf.Cos(direction), 0, Mathf.Sin(direction));

		transform.position = TranslateAroundLine(transform.position, Pivot, localAxis,
				swing);
	}

	void OnEnable () {
		Events.instance.Raise(new RegisterAmbientSwayEvent(this));
		_DefaultPosition = transform.localPosition;
		_DefaultRotation = transform.localRotation;
	}

	void OnDisable () {
		Events.instance.Raise(new UnregisterAmbientSwayEvent(this));
		transform.localPosition = _DefaultPosition;
		transform.localRotation = _DefaultRotation;
	}

	/// <summary>
	/// Inverts rigidity: 1 gives _Rigidity 0 (minimal sway) and 0 gives full sway. It also
	/// re-records the rest pose.
	/// </summary>
	public void Setup(Vector3 origin, float rigidity) {
		Pivot = origin;
		_Rigidity = 1.0f - rigidity;
		_DefaultPosition = transform.localPosition;
		_DefaultRotation = transform.localRotation;
	}

	/// <summary>
	/// Builds a 4x4 matrix that rotates by theta radians around the line through pivot along
	/// direction, then applies it to position. Only the position changes; the transform's rotation
	/// is left alone.
	/// </summary>
	Vector3 TranslateAroundLine(Vector3 position, Vector3 pivot, Vector3 direction, float theta) {
		// http://mathworld.wolfram.com/RotationMatrix.html
		// http://gamedev.stackexchange.com/questions/97721/unity-rotate-transform-around-arbritary-axis-offset
		float x = pivot.x, y = pivot.y, z = pivot.z;
		float i = direction.x, j = direction.y, k = direction.z;
		Matrix4x4 R = Matrix4x4.identity;

		float c = Mathf.Cos(theta), s = Mathf.Sin(theta);
		// Quaternion rotation
		Vector4 r_row0 = new Vector4(
				i * i + (j * j + k * k) * c,
				i * j * (1 - c) + k * s,
				i * k * (1 - c) - j * s,
				0);//0 -> is included in the formual but should be zero for a rotaion matrix
		Vector4 r_row1 = new Vector4(
				i * j * (1 - c) - k * s,
				j * j + (i * i + k * k) * c,
				j * k * (1 - c) + i * s,
				0);//0 -> is included in the formual but should be zero for a rotaion matrix
		Vector4 r_row2 = new Vector4(
				i * k * (1 - c) + j * s,
				j * k * (1 - c) - i * s,
				k * k + (i * i + j * j) * c,
				0);//0 -> is included in the formual but should be zero for a rotaion matrix

		// Arbitrary point for rotation around
		Vector4 r_row3 = new Vector4(
				(x * (j * j + k * k) - i * (y * j + z * k)) * (1 - c) + (y * k - z * j) * s,
				(y * (i * i + k * k) - j * (x * i + z * k)) * (1 - c) + (z * i - x * k) * s,
				(z * (i * i + j * j) - k * (x * i + y * j)) * (1 - c) + (x * j - y * i) * s,
				1);
	
		// Each vector written above as a formula row is stored as a matrix column, matching
		// Matrix4x4's column layout for MultiplyPoint.
		R.SetColumn(0, r_row0);
		R.SetColumn(1, r_row1);
		R.SetColumn(2, r_row2);
		R.SetColumn(3, r_row3);

		return R.MultiplyPoint(position);
	}
}
