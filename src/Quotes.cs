/*
 * ScriptableObject asset, created from the Mendel/Quotes menu, that holds a list of quote and
 * author pairs edited in the inspector and hands out a random one.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "Quotes", menuName = "Mendel/Quotes")]
public class Quotes : ScriptableObject
{
    [System.Serializable]
    public struct Quote
    {
        public string quote;
        public string author;
    }

    // quotes
    [SerializeField]
    List<Quote> All;

    public void GetQuote(out string quote, out string author)
    {
        // The int overload excludes the upper bound, so any index drawn is valid. An empty list
        // makes the indexing below throw.
        int rand = Random.Range(0, All.Count);

        quote = All[rand].quote;
        author = All[rand].author;
    }



}
