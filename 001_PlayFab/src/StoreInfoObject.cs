using System;

[System.Serializable]
public class StoreInfoObject {
    public int id;
    public int purchased;

    /// <summary>
    /// An id of -1 marks an object not bound to any product, with nothing purchased.
    /// </summary>
    public StoreInfoObject() {
        id = -1;
        purchased = 0;
    }

    /// <summary>
    /// Constructor of a store info object
    /// </summary>
    /// <param name="idRef">The ID of the product</param>
    /// <param name="purch">The purchase amount of the product</param>
    public StoreInfoObject(int idRef, int purch = 0) {
        id = idRef;
        purchased = purch;
    }
}
