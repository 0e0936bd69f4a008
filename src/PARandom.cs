/*
 * Picks an index at random, with probability proportional to the integer weight at that index.
 */
using UnityEngine;

public class PARandom
{
    public PARandom( int[] arr )
    {
        if (m_randomRangeArray == null)
        {
            m_randomRangeArray = arr;
            m_maxRange = 0;
            for (int i = 0; i < m_randomRangeArray.Length; i++)
            {
                m_maxRange += m_randomRangeArray[i];
            }
        }
    }


    public int GetRandomIndex()
    {
        int nResult = 0;
        // The upper bound is exclusive. Weights {1,3,6} give a roll in 0..9, and the cumulative
        // sums 1, 4, 10 map 0 to index 0, 1-3 to index 1 and 4-9 to index 2.
        int nRandomChance = Random.Range( 0, m_maxRange );
        int nOffset = 0;

        for (int i = 0; i < m_randomRangeArray.Length; i++)
        {
            nOffset += m_randomRangeArray[i];

            if (nRandomChance < nOffset)
            {
                nResult = i;
                break;
            }
        }

        return nResult;
    }

    int[] m_randomRangeArray;
    int m_maxRange;
}
