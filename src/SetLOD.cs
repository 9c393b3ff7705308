/*
 * Gives the LODGroup one level holding this object's renderer, culled below 20% screen height.
 */
using UnityEngine;
public class SetLOD : MonoBehaviour
{
    void Start()
    {
        LOD lod = new LOD(.2f, new Renderer[] { GetComponent<Renderer>() });
        GetComponent<LODGroup>().SetLODs(new LOD[] { lod });
    }

    void Update()
    {

    }
}
