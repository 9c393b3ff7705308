/*
 * Runs the intro as one coroutine. It shows the loading display, loads the scene additively and
 * raises NewGameEvent. It waits for the population to finish growing, hides the loading display
 * and plays the intro text. Last, it fires the animator's begin trigger. Each step waits for the
 * previous one to finish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class IntroControl : MonoBehaviour {

	public LoadingDisplay Loading;
	public DisplayTextSequenceScript IntroText;
	public ControlPlayerDescentScript PlayerDescent;

	public string SceneName;

	public AudioSource MusicSource;

	private Animator _Animator;
	bool _WaitingOnText = true;

	void Awake () {
		_Animator = GetComponent<Animator>();
	}

	void Start () {
		StartCoroutine(ControlIntro());
	}

	IEnumerator ControlIntro () {

		Loading.Show();
		while(!Loading.Visible) { yield return null; }
		AsyncOperation operation = SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);

		var time = 0.0f;
		while (!operation.isDone) {
			time += Time.deltaTime;
			yield return null;
		}

		// Runs only after loading completes, because Populator is looked up by name and must exist
		// in the scene by then.
		var popManger = GameObject.Find("Populator").GetComponent<PopulationManager>();

		Events.instance.Raise(new NewGameEvent());

		while(!popManger.AllDoneGrowing) { yield return null; }
		Loading.Hide();
		while(Loading.Visible) { yield return null; }
		IntroText.Display();
		while(!IntroText.Done) { yield return null; }
		_Animator.SetTrigger("begin");
	}

	public void PlayMusic() {
		MusicSource.Play();
	}

	public void StartDescent() {
		PlayerDescent.StartDescent();
	}

}
