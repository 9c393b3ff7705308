using UnityEngine;

public class AxialSpin : MonoBehaviour
{
    // speed in degree-per-second
    [Tooltip("degrees per second")]
    public Vector3 Speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime keeps the spin rate the same at any frame rate.
        Vector3 axialSpeed = Speed * Time.deltaTime;
        transform.Rotate(axialSpeed);
    }
}
