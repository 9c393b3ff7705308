/*
 * Hides a plant's mesh renderers while the main camera is farther than CullDistance and the plant
 * has fully bloomed, and shows them again once the camera comes back within range. The renderer
 * list is gathered when the component is enabled and gathered again when the plant finishes
 * blooming.
 */
using System.Collections.Generic;
using UnityEngine;

public class DistanceRenderController : MonoBehaviour
{
    public float CullDistance;

    FlowerCreator _FlowerCreator;


    List<MeshRenderer> _Renderers;
    bool _Hidden;

    void Start()
    {
        _FlowerCreator = GetComponent<FlowerCreator>();
    }

    void Update()
    {
        Vector3 p = Camera.main.transform.position;
        // At exactly CullDistance neither branch runs, so the renderers keep their current state.
        if (!_Hidden && Vector3.Distance(p, transform.position) > CullDistance)
        {
            // Hiding waits for FullyBloomed, so a plant that is still growing stays visible at any
            // distance.
            if (_FlowerCreator.FullyBloomed)
            {
                _Renderers.Act((r) => r.enabled = false);
                _Hidden = true;
            }
        }
        else if (_Hidden && Vector3.Distance(p, transform.position) < CullDistance)
        {
            _Renderers.Act((r) => r.enabled = true);
            _Hidden = false;
        }
    }

    void OnEnable()
    {
        _Renderers = new List<MeshRenderer>(GetComponentsInChildren<MeshRenderer>());
        GetComponent<PlantEventSystem>().AddListener<DoneBloomingEvent>(OnDoneBloomingEvent);
    }

    void OnDisable()
    {
        GetComponent<PlantEventSystem>().RemoveListener<DoneBloomingEvent>(OnDoneBloomingEvent);
    }

    void OnDoneBloomingEvent(DoneBloomingEvent e)
    {
        // Re-gathering here picks up every MeshRenderer under the plant once blooming is done, not
        // only those present when it was enabled.
        _Renderers = new List<MeshRenderer>(GetComponentsInChildren<MeshRenderer>());
    }
}
