/*
 * Keeps an inspector-editable list of serializable records, with private helpers that append a
 * default record or remove one by index.
 */
using System.Collections.Generic;
using UnityEngine;


public class CustomList : MonoBehaviour
{
    /// <summary>
    /// The 1 is only the initial capacity, so the list starts with zero records.
    /// </summary>
    public List<MyClass> MyList = new List<MyClass>(1); //add at least 1 class list

    private void AddNew()
    {
        MyList.Add(new MyClass());
    }

    private void Remove(int index)
    {
        // Throws if index is outside 0..Count-1.
        MyList.RemoveAt(index);
    }


    [System.Serializable]
    public class MyClass
    {
        public GameObject AnGO;
        public int AnInt;
        public float AnFloat;
        public Vector3 AnVector3;
        public int[] AnIntArray = new int[0];
    }
}
