/*
 * Builds the rule set for a bracketed L-system and expands an axiom by repeated rewriting. Each
 * constructor fills ProceduresDict in its own way (random generation, "symbol: replacement"
 * strings, a ready dictionary, or a crossover of two string sets), and then SetDefaultValues runs
 * five rewriting passes right away. The string after each pass is kept, so ExpandedSystems[i] is
 * the result after i + 1 passes. Rule keys are matched one character at a time, so a key longer
 * than one character never fires.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LSystem
{
    int mGrowthLevel;
    string mAxiom;
    List<string> mExpandedSystems;

    public LSystem(string axiom, Vector2 procedure_range, Vector2 F_range)
    {
        ProceduresDict = RandomizedLSystem(procedure_range, F_range);
        SetDefaultValues(axiom, 5);
    }

    public LSystem(string axiom, string[] procedures)
    {
        ProceduresDict = CreateProcedureDict(procedures);
        SetDefaultValues(axiom, 5);
    }

    public LSystem(string axiom, Dictionary<string, string> procedures)
    {
        ProceduresDict = procedures;
        SetDefaultValues(axiom, 5);
    }

    public LSystem(string axiom, string[] dominantProcedures, string[] recessiveProcedures)
    {
        ProceduresDict = CombineProcedures(dominantProcedures, recessiveProcedures);
        SetDefaultValues(axiom, 5);
    }

    public Dictionary<string, string> ProceduresDict
    {
        get;
        private set;

    }

    public string Axiom
    {
        get { return mAxiom; }
    }

    /// <summary>
    /// A copy is returned, so callers cannot change the stored generations.
    /// </summary>
    public string[] ExpandedSystems
    {
        get
        {
            return mExpandedSystems.ToArray();
        }
    }

    /// <summary>
    /// Each entry has the form "key: value", the same form CreateProcedureDict reads.
    /// </summary>
    public string[] Procedures
    {
        get
        {
            Dictionary<string, string>.KeyCollection keys = ProceduresDict.Keys;

            string[] ret = new string[keys.Count];
            int i = 0;
            foreach (string key in ProceduresDict.Keys)
            {
                string value;
                ProceduresDict.TryGetValue(key, out value);
                ret[i++] = key + ": " + value;
            }
            return ret;
        }
    }

    void SetDefaultValues(string axiom, int growth)
    {
        mGrowthLevel = growth;
        mAxiom = axiom;
        mExpandedSystems = new List<string>(mGrowthLevel);
        ExpandProcedures();
    }

    /// <summary>
    /// Each string is split at ':' and the trimmed first two parts become key and value; text after
    /// a second colon is dropped. A string with no colon throws IndexOutOfRangeException, and a
    /// repeated key throws from Dictionary.Add.
    /// </summary>
    public Dictionary<string, string> CreateProcedureDict(string[] procedures)
    {
        Dictionary<string, string> ret = new Dictionary<string, string>();

        foreach (string proc in procedures)
        {
            string[] argv = proc.Split(new char[] { ':' });
            ret.Add(argv[0].Trim(), argv[1].Trim());
        }

        return ret;
    }

    void ExpandProcedures()
    {
        // With an empty axiom no generation is stored, so ExpandedSystems is empty.
        if (mAxiom.Equals(string.Empty))
        {
            Debug.Log("this L system lacks an axiom");
            return;
        }

        StringBuilder expanded = new StringBuilder(mAxiom);
        string outMatch = string.Empty;

        for (int i = 0; i < mGrowthLevel; ++i)
        {
            int len = expanded.Length;
            // Going from right to left keeps the indexes still to be visited valid after an
            // insert, and keeps text inserted in this pass from being rewritten again in the same
            // pass. With the rule F -> "F[+F]", pass one gives "F[+F]" and pass two gives
            // "F[+F][+F[+F]]".
            for (int j = len - 1; j >= 0; j--)
            {
                string lsym = expanded[j] + string.Empty;
                if (ProceduresDict.TryGetValue(lsym, out outMatch))
                {
                    expanded.Remove(j, 1);
                    expanded.Insert(j, outMatch);
                }
            }
            mExpandedSystems.Add(expanded.ToString());
        }
    }

    /// <summary>
    /// Crosses two rule sets by putting one random bracket-free run from the recessive rule in
    /// place of one random run in the dominant rule. For example, with dominant "F[+F]F" the runs
    /// are (0,1), (2,2) and (5,1). Keys found only in the recessive set are dropped.
    /// </summary>
    Dictionary<string, string> CombineProcedures(string[] mainProcedures, string[] altProcedures)
    {
        Dictionary<string, string> ret = new Dictionary<string, string>();

        Dictionary<string, string> main = CreateProcedureDict(mainProcedures);
        Dictionary<string, string> alt = CreateProcedureDict(altProcedures);

        Dictionary<string, string>.KeyCollection mainKeys = main.Keys;

        string mainVal, altVal;
        foreach (string procKey in mainKeys)
        {
            if (main.TryGetValue(procKey, out mainVal) && alt.TryGetValue(procKey, out altVal))
            {
                StringBuilder newProc = new StringBuilder(mainVal);
                List<Vector2> mainMatches = FindSubProcedureIndexes(mainVal);
                List<Vector2> altMatches = FindSubProcedureIndexes(altVal);
                // If either rule has no run outside brackets, the dominant rule is kept as it is.
                if (mainMatches.Count == 0 || altMatches.Count == 0)
                {
                    ret.Add(procKey, mainVal);
                    continue;
                }

                Vector2 mainIndex = mainMatches[UnityEngine.Random.Range(0, mainMatches.Count)];
                Vector2 altIndex = altMatches[UnityEngine.Random.Range(0, altMatches.Count)];

                string mutation = altVal.Substring((int)altIndex.x, (int)altIndex.y);

                newProc.Remove((int)mainIndex.x, (int)mainIndex.y);
                newProc.Insert((int)mainIndex.x, mutation);

                ret.Add(procKey, newProc.ToString());
            }
            else if (main.TryGetValue(procKey, out mainVal))
            {
                ret.Add(procKey, mainVal);
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns each maximal run of characters other than '[' and ']' as a Vector2 of (start,
    /// length). For example, "F[+F]F" gives (0,1), (2,2) and (5,1), and an empty string gives an
    /// empty list.
    /// </summary>
    List<Vector2> FindSubProcedureIndexes(string procedure)
    {
        List<Vector2> ret = new List<Vector2>();
        int strCount = 0;
        int sindex = 0;
        int index = 0;

        foreach (var c in procedure)
        {
            if (c == '[' || c == ']')
            {
                if (strCount > 0)
                {
                    ret.Add(new Vector2(sindex, strCount));
                    strCount = 0;
                }
            }
            else
            {
                if (strCount <= 0)
                    sindex = index;

                strCount++;
            }

            // A run that reaches the end of the string has no closing bracket to end it, so it is
            // added here.
            if (index == procedure.Length - 1 && strCount > 0)
                ret.Add(new Vector2(sindex, strCount));

            index++;
        }

        return ret;
    }

    /// <summary>
    /// Makes a single random rule for "F". It builds a row of Fs, opens random branches with '[',
    /// closes each one with ']' at a later position, and then scatters turn symbols. Both range
    /// ends are inclusive because one is added to Random.Range's exclusive int maximum.
    /// </summary>
    Dictionary<string, string> RandomizedLSystem(Vector2 procedure_range, Vector2 F_range)
    {
        int nProcedures = UnityEngine.Random.Range((int)procedure_range.x, (int)procedure_range.y + 1);

        StringBuilder sb = new StringBuilder();
        int base_branches = UnityEngine.Random.Range((int)F_range.x, (int)F_range.y + 1);

        for (int i = 0; i < base_branches; i++)
        {
            sb.Append('F');
        }

        int max_new_subprocedures = 4;
        // Short rows get fewer forks: with 9 Fs the cap is round(3) = 3, so Random.Range(2, 3)
        // gives 2 forks.
        if (sb.Length <= 11)
            max_new_subprocedures = Mathf.RoundToInt(sb.Length / 3f);

        int nForks = UnityEngine.Random.Range(2, max_new_subprocedures);

        for (int i = 0; i < nForks; i++)
        {
            int index = UnityEngine.Random.Range(0, sb.Length - 2);
            int p1 = index > 0 ? index - 1 : 0;
            int n1 = index + 1;
            // The index moves forward until neither neighbour is '[', which keeps two '[' from
            // being placed next to each other, and wraps to the start at the last character.
            while (sb[p1] == '[' || sb[n1] == '[')
            {
                index++;
                n1++;
                p1++;
                if (index == sb.Length - 1)
                {
                    index = 0;
                    p1 = 0;
                    n1 = 1;
                }
            }

            sb.Insert(index, '[');
        }

        // The bound is read again on each pass, so it moves as ']' characters are inserted.
        for (int i = 0; i < sb.Length - 1; ++i)
        {
            if (sb[i] == '[')
            {
                // The ']' goes at least two places after its '[', and it is pushed further while
                // it would land right after another '['.
                int index = UnityEngine.Random.Range(i + 2, sb.Length);
                while (sb[index - 1] == '[')
                    index++;
                sb.Insert(index, ']');
            }
        }

        // If the Fs and forks already reach nProcedures, this is zero or less and no turn symbols
        // are added.
        int rand_branching = nProcedures - base_branches - nForks;

        char[] options = { '+', '-', '/', '\\', '&', '^' };
        for (int j = 0; j < rand_branching; j++)
        {
            int index = UnityEngine.Random.Range(0, sb.Length);
            // Turn symbols are never inserted at a bracket position, and the search wraps before
            // it reaches the last character.
            while (sb[index] == ']' || sb[index] == '[')
            {
                index++;
                if (index >= sb.Length - 1)
                    index = 0;
            }
            char ran_option = options[UnityEngine.Random.Range(0, options.Length)];

            sb.Insert(index, ran_option);
        }

        Dictionary<string, string> ret = new Dictionary<string, string>();
        ret.Add("F", sb.ToString());
        return ret;
    }
}
