/*
 * Holds the scene's wind settings and pushes them every frame, both as global shader values and
 * into each registered AmbientSway. Awake publishes this component in Services and subscribes to
 * the sway register and unregister events, and OnDestroy removes those subscriptions. Start builds
 * one grayscale noise texture from Noise.GenerateTilableNoise, which shaders and swayers share.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindControl : MonoBehaviour
{
    // wind properties
    public float WindSpeed = 1.0f;
    public float WindStretch = 1.0f;
    public float WindForce = 1.0f;
    [Range(0f, 360f)]
    public float WindDirection;
    public float HeightDelay = 1.0f;
    [Range(0f, 1f)]
    public float BendBack = 0.25f;

    // noise properties
    public float WindNoiseScale = 1.0f;
    public float WindNoiseSpeed = 1.0f;

    public int NoiseTextureWidth;

    Texture2D _Noise;

    // ambient swayers
    List<AmbientSway> _swayers;

    void Awake()
    {
        _swayers = new List<AmbientSway>();

        // This is done in Awake, which runs before any Start in the scene, so registrations raised
        // from other components' Start methods are received.
        Services.WindControl = this;
        Events.instance.AddListener<RegisterAmbientSwayEvent>(OnRegisterAmbientSway);
        Events.instance.AddListener<UnregisterAmbientSwayEvent>(OnUnregisterAmbientSway);
    }

    // Use this for initialization
    void Start()
    {
        float[,] noise = Noise.GenerateTilableNoise(NoiseTextureWidth, NoiseTextureWidth, 20);

        Color[] pixelData = new Color[NoiseTextureWidth * NoiseTextureWidth];
        for (int i = 0; i < pixelData.Length; ++i)
        {
            // The flat index is split into row and column. With width 4, i = 6 gives x = 1 and z =
            // 2.
            int x = i / NoiseTextureWidth;
            int z = i % NoiseTextureWidth;

            // Color.Lerp clamps its factor, so noise outside 0 to 1 becomes pure black or white.
            pixelData[i] = Color.Lerp(Color.black, Color.white, noise[x, z]);
        }

        _Noise = new Texture2D(NoiseTextureWidth, NoiseTextureWidth);
        // Repeat wrapping lets UVs outside 0 to 1 tile the texture, which suits the tilable noise.
        _Noise.wrapMode = TextureWrapMode.Repeat;
        _Noise.SetPixels(pixelData);
        // Apply uploads the pixels to the GPU; without it the SetPixels changes would not be seen
        // when sampling.
        _Noise.Apply();
    }

    // Update is called once per frame
    void Update()
    {
        // update the wind values globally
        Shader.SetGlobalFloat("_WindSpeed", WindSpeed);
        Shader.SetGlobalFloat("_WindStretch", WindStretch);
        Shader.SetGlobalFloat("_WindForce", WindForce);
        Shader.SetGlobalFloat("_WindDirection", WindDirection);
        Shader.SetGlobalTexture("_WindNoise", _Noise);

        Shader.SetGlobalFloat("_HeightDelay", HeightDelay);
        Shader.SetGlobalFloat("_BendBack", BendBack);
        Shader.SetGlobalFloat("_WindNoiseSpeed", WindNoiseSpeed);
        Shader.SetGlobalFloat("_WindNoiseScale", WindNoiseScale);

        // Shaders receive the current time explicitly, the same value that is passed to each
        // swayer as SwayTime.
        Shader.SetGlobalFloat("_TestTime", Time.time);

        // update every ambient sway manually, so that while they look the same, they don't appear to be too synchronized
        foreach(AmbientSway sway in _swayers)
        {
            sway.WindSpeed = WindSpeed;
            sway.WindStretch = WindStretch;
            sway.WindForce = WindForce;
            sway.WindDirection = WindDirection;
            sway.Noise = _Noise;

            sway.HeightDelay = HeightDelay;
            sway.BendBack = BendBack;
            sway.WindNoiseSpeed = WindNoiseSpeed;
            sway.WindNoiseScale = WindNoiseScale;

            sway.SwayTime = Time.time;
        }
    }

    void OnDestroy()
    {
        // Unsubscribing stops the event system from calling handlers on a destroyed component.
        Events.instance.RemoveListener<RegisterAmbientSwayEvent>(OnRegisterAmbientSway);
        Events.instance.RemoveListener<UnregisterAmbientSwayEvent>(OnUnregisterAmbientSway);
    }

    public void OnRegisterAmbientSway(RegisterAmbientSwayEvent e)
    {
        // List.Add allows duplicates, so a sway registered twice is updated twice per frame until
        // it is unregistered twice.
        _swayers.Add(e.Sway);
    }

    public void OnUnregisterAmbientSway(UnregisterAmbientSwayEvent e)
    {
        // Removing a sway that isn't in the list does nothing, and only the first matching entry
        // is removed.
        _swayers.Remove(e.Sway);
    }
}
