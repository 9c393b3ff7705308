/*
 * Shows Lines one at a time in Text, each for TimePerLine seconds, and sets Done once the last one
 * has had its time.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class DisplayTextSequenceScript : MonoBehaviour
{
	public TMP_Text Text;
	public string[] Lines;
	public float TimePerLine;

	public bool Done { get; private set; }

	public void Display()
	{
		Done = false;
		StartCoroutine(DisplayLines());
	}

	IEnumerator DisplayLines()
	{
		foreach (string line in Lines)
		{
			Text.text = line;
			yield return new WaitForSeconds(TimePerLine);
		}
		Done = true;
	}
}
