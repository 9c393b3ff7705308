using UnityEngine;

public class AlleleArray
{
    // array of allele
    public Allele[] Collection { get; private set; }
    public int Size { get { return Collection.Length; } }

    // dominance property -- number of alleles that show as dominant
    public int Dominance
    {
        get
        {
            int count = 0;
            // Hybrids count here too, because Allele.Dominance maps 0 to 1.
            foreach (Allele allele in Collection)
            {
                if (allele.Dominance == 1)
                {
                    count++;
                }
            }

            return count;
        }
    }

    public int IncompleteDominance
    {
        get
        {
            int sum = 0;
            foreach (Allele allele in Collection)
            {
                // Each term is -1, 0 or 1, so the sum lies between -Size and Size.
                sum += allele.IncompleteDominance;
            }

            return sum;
        }
    }

    // constructors
    AlleleArray()
    {

    }

    public AlleleArray(int size)
    {
        Collection = new Allele[size];
        for (int i = 0; i < size; ++i)
        {
            // Every allele starts recessive.
            Collection[i] = new Allele(-1);
        }
    }

    public AlleleArray(AlleleArray array1, AlleleArray array2)
    {
        // The child takes the length of the longer parent.
        Collection = new Allele[array1.Size];

        // overwrite the size of the collection if the other array is larger
        if (array2.Size > Size)
        {
            Collection = new Allele[array2.Size];
        }

        // create the inheritance before the larger array stops
        int i = 0;
        for (; i < array1.Size && i < array2.Size; i++)
        {
            // Where both parents have a position, the child draws one value from each.
            Collection[i] = new Allele(array1.Get(i), array2.Get(i));
        }

        // if there's remaining on one or the other, take that value as-is
        // larger collection -- directly inherit
        if (i < array1.Size)
        {
            for (; i < array1.Size; ++i)
            {
                // Tail positions are rebuilt from dominance, so a hybrid in either order comes
                // back as (1, -1).
                Collection[i] = new Allele(array1.Get(i).IncompleteDominance);
            }
        }
        // other length > larger collection -- directly inherit
        else if (i < array2.Size)
        {
            for (; i < array2.Size; ++i)
            {
                Collection[i] = new Allele(array2.Get(i).IncompleteDominance);
            }
        }
    }

    // get an allele from the array
    public Allele Get(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index >= Size || index < 0)
        {
            return null;
        }

        return Collection[index];
    }
}
