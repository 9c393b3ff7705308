/*
 * At start, each GeneManager on this object or its children is dropped onto the surface below it.
 * A ray is cast straight down from 50 units above the manager, and the manager moves to the first
 * hit on Layer. Managers with no hit stay where they are.
 */
using UnityEngine;

public class ProjectChildrenAgainstLayer : MonoBehaviour
{
    // layer to project against
    public LayerMask Layer;

    // Use this for initialization
    void Start()
    {
        GeneManager[] managers = GetComponentsInChildren<GeneManager>();

        foreach(GeneManager manager in managers)
        {
            Transform managerTransform = manager.transform;
            Vector3 candPosition = managerTransform.position;
            candPosition.y += 50f;

            RaycastHit hit;
            if (Physics.Raycast(candPosition, Vector3.down, out hit, Mathf.Infinity, Layer))
            {
                Vector3 registerPosition = hit.point;
                manager.transform.position = registerPosition;
            }
        }
    }

}
