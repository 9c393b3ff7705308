using UnityEngine;

/// <summary>
/// The loading screen. It fades in on Show and out on Hide; Visible is true
/// once it has fully faded in, and false once it has fully faded out.
/// </summary>
public class LoadingDisplay : MonoBehaviour, IHideableUIElement
{
	public float FadeTime = 0.5f;

	float _Alpha;
	float _TargetAlpha;

	public GameObject GameObject
	{
		get { return gameObject; }
	}

	public bool Visible { get; private set; }

	public void Show()
	{
		_TargetAlpha = 1;
	}

	public void Hide()
	{
		_TargetAlpha = 0;
	}

	void Update()
	{
		float step = FadeTime > 0 ? Time.deltaTime / FadeTime : 1;
		_Alpha = Mathf.Clamp01(_Alpha + (_TargetAlpha > _Alpha ? step : -step));
		if (_Alpha >= 1)
		{
			Visible = true;
		}
		else if (_Alpha <= 0)
		{
			Visible = false;
		}
	}
}
