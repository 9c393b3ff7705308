using UnityEngine;

/// <summary>
/// The orbit transform will orbit around the target transform indefinitely. The
/// transform must be parented to nothing in order for the transform to work.
/// </summary>
public class OrbitTransform : MonoBehaviour
{
    public float Height;
    public float Radius;
    public Transform Target;
    public float DegreesPerSecond;

    void Start()
    {
        // The start point is in world space. The orbit distance is therefore whatever separates
        // this point from Target at Start.
        transform.position = new Vector3(0, Height, Radius);
    }

	void Update ()
    {
        transform.RotateAround(Target.position, Vector3.up, DegreesPerSecond * Time.deltaTime);
        transform.LookAt(Target);

        /// Force the height at the end of each loop. It might've rotated the position
        /// in the Z-axis
        Vector3 position = transform.position;
        // Height is forced again every frame after rotating.
        position.y = Height;
        transform.position = position;
    }

    void OnEnable()
    {
        // While enabled, this transform is registered as Services.PlayerTransform.
        Services.PlayerTransform = transform;
    }
}
