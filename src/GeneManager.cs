/*
 * Turns the gene components on a plant into a Seed and sets up its PlantInfo, then tracks when
 * growing and blooming have both finished. Awake gathers the genes from every IGeneCreator,
 * registers the seed in the vault for an identity, and hands that identity and a position-based
 * procedural seed to PlantInfo.Create. Grow must run after that, because it reads the identity to
 * name the object before calling Build on each IGeneUser.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneManager : MonoBehaviour
{
    public bool cleanupCreators;

    bool _DoneBlooming;
    bool _DoneGrowing;

    public bool GrowingOver
    {
        // This only becomes true after both done events have arrived, in either order.
        get { return _DoneBlooming && _DoneGrowing; }
    }

    public bool DestroyWhenDone
    {
        get;
        set;
    }

    void Awake()
    {
        // Without creators, PlantInfo is left as it is, but the event listeners below are still
        // added.
        if (GetComponents<IGeneCreator>().Length > 0)
        {
            var genes = new List<IGene>();
            foreach (var user in GetComponents<IGeneCreator>())
            {
                genes.Add(user.Gene);
            }

            // The genes have already been copied into the list, so destroying the creators here
            // does not lose them.
            if (cleanupCreators)
            {
                foreach (var creator in GetComponents<IGeneCreator>())
                {
                    Destroy(creator as MonoBehaviour);
                }
            }

            var seed = new Seed(genes.ToArray());
            int identity = Services.SeedVault.Add(seed);
            int procSeed = PlantFunctions.GenerateProceduralSeed(transform.position, transform.rotation);

            // (-1, -1) is passed as the leaf region for every plant created this way.
            var leafRegion = Tuple.New(-1, -1);
            Vector3 pos = transform.position;
            Vector3 rot = transform.eulerAngles;
            var plantInfo = GetComponent<PlantInfo>();
            plantInfo.Create(identity, procSeed, leafRegion, pos, rot, DestroyWhenDone);
        }

        var eventSystem = GetComponent<PlantEventSystem>();
        eventSystem.AddListener<DoneGrowingEvent>(OnDoneGrowing);
        eventSystem.AddListener<DoneBloomingEvent>(OnDoneBlooming);
    }

    public void Grow()
    {
        var plant = GetComponent<PlantInfo>();
        string plantName = Services.SpeciesCatalog.GetNameForIdentity(plant.Identity, false);
        gameObject.name = plantName + " " + plant.Identity;

        // The event is raised before Build, so listeners get the plant before its parts are built.
        Events.instance.Raise(new NewPlantEvent(gameObject));

        new List<IGeneUser>(GetComponents<IGeneUser>()).Act((g) => g.Build());
    }

    void OnDoneGrowing(DoneGrowingEvent e)
    {
        _DoneGrowing = true;
        // The listener removes itself, so the flag is set once and later events are ignored.
        GetComponent<PlantEventSystem>().RemoveListener<DoneGrowingEvent>(OnDoneGrowing);
    }

    void OnDoneBlooming(DoneBloomingEvent e)
    {
        _DoneBlooming = true;
        GetComponent<PlantEventSystem>().RemoveListener<DoneBloomingEvent>(OnDoneBlooming);
        if (DestroyWhenDone)
        {
            Destroy(gameObject);
        }
    }
}
