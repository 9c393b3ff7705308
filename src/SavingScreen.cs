using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// The saving screen will quit the game when the player
/// chooses "yes" on the title screen in the pause menu. We don't save if the
/// player just quits the application, and we don't quit in any other circumstanc.
/// </summary>
public class SavingScreen : MonoBehaviour, ICancelReciever
{
    /// <summary>
    /// The minimum time to show the saving splash screen when
    /// there's a save going on to prevent camera jerking
    /// </summary>
    public float MinimumTime; 

    public void Quit()
    {
        // The cancel stack is reduced to this screen and then locked, so cancel input cannot leave
        // the saving screen.
        Services.CancelStack.RemoveAll();
        Services.CancelStack.Add(this, true);
        Services.CancelStack.Locked = true;

        /// Enable everything before hiding it so they are all off when
        /// we start the game.
        IUIElement[] elements = GetComponentsInChildren<IUIElement>();
        foreach (IUIElement element in elements)
        {
            // Each element is activated before Show, so elements that were inactive are displayed
            // too.
            element.GameObject.SetActive(true);
            element.Show();
        }

        Events.instance.Raise(new HideAlertEvent());

        /// Kick off a thread that saves the game state in the background.
        Thread thread;
        Services.SaveLoad.SaveGame(out thread);
        StartCoroutine(WaitForThread(thread));
    }

    /// <summary>
    /// Left empty on purpose, since Quit made this the only receiver on a locked stack.
    /// </summary>
    public void OnCancel()
    {
        /// Don't let the user cancel on the saving screen.
    }

    /// <summary>
    /// Kick off a thread so we can show the little animation.
    /// </summary>
    IEnumerator WaitForThread(Thread thread)
    {
        /// The minimum allowed time represents a time that we don't want to save
        /// too quickly over.
        float time = 0;

        /// If the thread is alive still, wait until it's done. 
        while (time < MinimumTime || thread.IsAlive)
        {
            time += Time.deltaTime;
            yield return null;
        }
        // The game quits only after the save thread has ended and MinimumTime has passed.
        Application.Quit();
    }
}
