using System.Collections;
using UnityEngine;
using System.Threading;

/// <summary>
/// Counts down Interval seconds and saves each time the countdown reaches zero. In the editor, or
/// with DebugOutOfEditor set, pressing Key also saves at once.
/// </summary>
public class AutoSaver : MonoBehaviour
{
	/// <summary>
    /// Time in seconds between saves.
    /// </summary>
    public float Interval;
    public string Message;

    /// <summary>
    /// How long to display the saving information for. Should be greater than
    /// 0.5 seconds.
    /// </summary>
    public float MiniumMessageTime;

	/// <summary>
	/// Determines if the auto-saver will quick save if the key is pressed while
	/// outside of the editor.
	/// </summary>
	public bool DebugOutOfEditor;

    /// <summary>
    /// The key to save when pressed. Only works when Unity is in the editor.
    /// </summary>
    public KeyCode Key;

    /// <summary>
    /// Time in seconds that is remaining until the next time that the game is automatically
    /// saved.
    /// </summary>
    float _RemainingUntilSave = 0;

    void Start()
    {
        // The countdown starts full, so the first automatic save comes Interval seconds after
        // Start rather than on the first frame.
        _RemainingUntilSave = Interval;
    }

    void Update ()
    {
        /// Wait until the next iteration to check the time. This will give us 
        /// time to start a thread that won't be interrupted by the main update
        /// loop.
        _RemainingUntilSave -= Time.deltaTime;

        /// When the player is within the editor, the save key can save the game
        /// if the key is pressed.
        if (Input.GetKeyDown(Key))
        {
            if (Application.isEditor || DebugOutOfEditor)
            {
                Save();
                // A manual save leaves the countdown running, so an automatic save may still
                // follow soon after.
                return; // skip resetting save time
            }
        }

        /// An interval of 0 should be a quick-saver. This should be the *only* 
        /// place it can occur.
        if (_RemainingUntilSave <= 0)
        {
            Save();
            // With an Interval of 0 or less, the countdown is reset to a value that is already
            // due, so a save starts every frame.
            _RemainingUntilSave = Interval;
        }        
    }

    /// <summary>
    /// Kicks off a save and create a thread that will display messages while
    /// the main thread dumps the data.
    /// </summary>
    void Save()
    {
        // The prompt has an unlimited duration. It stays up until WaitForThread raises the hide
        // event with the same Message.
        Events.instance.Raise(new PromptTextEvent(Message, Mathf.Infinity));
        Thread thread;

        Services.SaveLoad.SaveGame(out thread);

        StartCoroutine(WaitForThread(thread));
    }

    /// <summary>
    /// This will kick off a thread so that we can update the UI. That way when 
    /// you save the game, it'll at least do a little bit of animation while the
    /// main thread is busy with it.
    /// </summary>
    IEnumerator WaitForThread(Thread thread)
    {
        /// Wait while the thread is still running or the message time hasn't passed.
        float elapsedTime = 0;
        // The loop ends only when the save thread has finished and MiniumMessageTime has passed.
        // For example, a 0.2 s save with a 1 s minimum keeps the prompt up for about 1 s.
        while (thread.IsAlive || elapsedTime < MiniumMessageTime)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        Debug.Log("auto save complete");

        Events.instance.Raise(new HidePromptTextEvent(Message));
    }
}
