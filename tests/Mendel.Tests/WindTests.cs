/*
 * Checks that WindControl publishes its noise texture and wind speed as global shader values and
 * passes noise, force and time to an AmbientSway set up under a parent. The sway then swings its
 * object while keeping its 2 unit distance from the parent.
 */
using UnityEngine;
using Xunit;

public class WindTests : GameTest
{
    [Fact]
    public void WindControlSetsShaderGlobalsAndDrivesRegisteredSways()
    {
        var wind = new GameObject("Wind").AddComponent<WindControl>();
        wind.NoiseTextureWidth = 16;
        wind.WindSpeed = 2.5f;
        wind.WindForce = 3;
        var parent = new GameObject("Node").transform;
        parent.position = new Vector3(5, 0, 5);
        var sway = new GameObject("Sway").AddComponent<AmbientSway>();
        sway.transform.parent = parent;
        sway.transform.localPosition = new Vector3(0, 2, 0);
        sway.Setup(parent.position, 0);
        sway.Percent = 1;

        Run(0.5f);
        var noise = (Texture2D)Shader.GetGlobalTexture("_WindNoise");
        // Noise regenerated with the same arguments gives the reference values. The array is
        // indexed [row, column], so [3,5] matches GetPixel(5, 3).
        var expected = Noise.GenerateTilableNoise(16, 16, 20);
        Assert.Equal(TextureWrapMode.Repeat, noise.wrapMode);
        Assert.Equal(16, noise.width);
        Assert.Equal(expected[3, 5], noise.GetPixel(5, 3).r, 4);
        Assert.Equal(2.5f, Shader.GetGlobalFloat("_WindSpeed"));
        Assert.Same(noise, sway.Noise);
        Assert.Equal(3f, sway.WindForce);
        Assert.Equal(Time.time, sway.SwayTime);
        Assert.NotEqual(new Vector3(5, 2, 5), sway.transform.position);
        // The sway rotates its object: the position changes, but the distance to the parent stays
        // 2.
        Assert.Equal(2f, Vector3.Distance(parent.position, sway.transform.position), 4);

        sway.enabled = false;
        // Disabling the sway puts its local position straight back to (0,2,0).
        Assert.Equal(new Vector3(0, 2, 0), sway.transform.localPosition);
        wind.WindForce = 7;
        Run(0.2f);
        // A disabled sway no longer receives force changes, so it keeps 3.
        Assert.Equal(3f, sway.WindForce);
        Assert.Equal(new Vector3(0, 2, 0), sway.transform.localPosition);
    }
}
