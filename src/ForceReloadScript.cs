using UnityEngine;
using UnityEngine.SceneManagement;

public class ForceReloadScript : MonoBehaviour
{
    // file to reload if the key is hit
    public string SceneName;
    public KeyCode TriggerKey;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(TriggerKey))
        {
            // The default load mode replaces every open scene. SceneName must be in the build's
            // scene list.
            SceneManager.LoadScene(SceneName);
        }
    }
}
