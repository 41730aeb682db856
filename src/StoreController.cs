/*
 * Lazily creates one StoreLogic on first access to Instance and returns that object afterwards.
 */
using UnityEngine;

public static class StoreController
{
    private static IStoreLogic instance;

    public static IStoreLogic Instance
    {
        get
        {
            if (instance == null)
                instance = new StoreLogic();

            return instance;
        }
    }
}
