using UnityEngine;
using System.Collections.Generic;
using System;

public static class Utility
{

    /// <summary>
    /// Each pass moves random elements into a temporary list and back, so the same list object is
    /// reordered in place; an empty list stays empty.
    /// </summary>
    public static void Shuffle<T>(this List<T> listToShuffle, int numberOfTimesToShuffle = 5)
    {
        List<T> listTemp = new List<T>();

        for (int i = 0; i < numberOfTimesToShuffle; i++)
        {
            while (listToShuffle.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, listToShuffle.Count);
                listTemp.Add(listToShuffle[randomIndex]);
                listToShuffle.RemoveAt(randomIndex);
            }

            listToShuffle.AddRange(listTemp);
            listTemp.Clear();
        }
    }

    /// <summary>
    /// Get a different random army from a list of pedina
    /// </summary>
    public static List<PedinaInfo> GetRandomArmy(List<PedinaInfo> currentList, int quantity = 1)
    {
        List<PedinaInfo> newList = new List<PedinaInfo>();
        for (int i = 0; i < quantity; i++)
        {
            // Picked entries are removed from currentList, so the caller's list shrinks by the
            // number picked; when no breed left is new, the army stops short of quantity.
            if (!currentList.Exists(x => newList.Find(y => y.breed == x.breed) == null))
                break;
            int index = UnityEngine.Random.Range(0, currentList.Count);
            PedinaInfo checkPedina = currentList[index];

            //If the new Pedina is not into the current list, add it, otherwise retry
            if (newList.Find(x=>x.breed == checkPedina.breed) == null)
            {
                newList.Add(checkPedina);
                currentList.RemoveAt(index);
            }
            else
            {
                i--;
            }
        }
        return newList;
    }    

    /// <summary>
    /// Calculates the probabilities of extraction of certain objects from the list expressed in percentage
    /// </summary>
    /// <param name="arrayOfProbability"></param>
    /// <returns></returns>
    public static int Extract(float[] arrayOfProbability)
    {
        float total = 0f;                                       //Counts the percentage

        //Calculate the total probability
        foreach (float prob in arrayOfProbability)
            total += prob;

        float extraction = UnityEngine.Random.value * total;

        //Calculate the chosen item represented in the index
        for(int i = 0; i < arrayOfProbability.Length; ++i)
        {
            if (extraction < arrayOfProbability[i])
                return i;                                  //Return the index of extracted item
            else
                extraction -= arrayOfProbability[i];
        }

        //Default fallback (return the last index)
        return arrayOfProbability.Length - 1;
    }
}
