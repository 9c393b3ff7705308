/*
 * Cycles the scene palette over time. Each frame a timer that loops over CycleTime adds its
 * elapsed fraction to the primary hue. The sky, asteroid ring and ocean materials are then colored
 * from that shifted hue, using analogous and complementary hue offsets and fixed saturations.
 */
using UnityEngine;

public class EnvironmentColorer : MonoBehaviour
{
    // renderers to color
    public MeshRenderer Sky;
    public MeshRenderer[] AsteroidRings;
    public MeshRenderer Ocean;

    // color cycling stuff
    [Tooltip("seconds to complete a hull cycle of the h value")]
    public float CycleTime;

    private float _CurrentTime;

    public HSVColor PrimaryColor;
    [Range(0f, 1f)]
    public float ComplementaryOffset;
    [Range(0f, 1f)]
    public float AnalogousOffset;
    [Range(0f, 1f)]
    public float AsteroidSaturation;
    [Range(0f, 1f)]
    public float OceanSaturation;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        _CurrentTime += Time.deltaTime;
        // Subtracting the cycle length instead of resetting to zero keeps the overshoot, so the
        // cycle doesn't drift over many frames.
        if (_CurrentTime > CycleTime)
        {
            _CurrentTime -= CycleTime;
        }

        float ratio = _CurrentTime / CycleTime;
        // Over one cycle the hue runs from PrimaryColor.h up to h + 1. For example, h 0.3 at half
        // a cycle gives 0.8.
        float hueShift = PrimaryColor.h + ratio;

        HSVColor modColor = new HSVColor(hueShift, PrimaryColor.s, PrimaryColor.v);
        SetColors(modColor);
    }

    void SetColors(HSVColor color)
    {
        // sky
        HSVColor horizonColor = new HSVColor(color.h + AnalogousOffset, color.s, color.v);
        // The sky's peak takes the shifted color, and its horizon takes that hue moved further by
        // AnalogousOffset.
        Sky.material.SetColor("_PeakColor", color.RGBColor);
        Sky.material.SetColor("_HorizonColor", horizonColor.RGBColor);

        // asteroids
        Color a1 = new HSVColor(color.h + ComplementaryOffset, AsteroidSaturation, color.v).RGBColor;
        // The second asteroid color is complementary to the horizon rather than the peak; both
        // asteroid colors swap in AsteroidSaturation but keep the value.
        Color a2 = new HSVColor(horizonColor.h + ComplementaryOffset, AsteroidSaturation, horizonColor.v).RGBColor;
        foreach (MeshRenderer asteroid in AsteroidRings)
        {
            // Reading .material gives each renderer its own material instance, so these colors
            // don't change other objects that share the material asset.
            asteroid.material.SetColor("_PrimaryColor", a1);
            asteroid.material.SetColor("_SecondaryColor", a2);
            asteroid.material.SetColor("_AtmosphereColor", horizonColor.RGBColor);
        }

        // ocean
        Color o1 = new HSVColor(color.h, OceanSaturation, color.v).RGBColor;
        Ocean.material.SetColor("_PeakColor", o1);
    }
}
