/*
 * Keeps a reusable pool of component instances of one prefab under one parent, and treats inactive
 * objects as free.
 */
using System.Collections.Generic;
using UnityEngine;

public class GOStack <T>  where T : Component
{
    GameObject prefab;
    Transform parent;
    readonly LinkedList<T> objects = new LinkedList<T>();

    public GOStack()  
    {
       
    }

    public void Init(GameObject prefab,Transform parent,  int size = 20)
    {
        this.prefab = prefab;
        this.parent = parent;
        for (var i = 0; i < size; i++)
        {
            CreateObject();
        }
    }

    public void Reset()
    {
        // Deactivating every object frees the whole pool at once.
        foreach (var pooled in objects)
            pooled.gameObject.SetActive(false);
    }
	
    public T Get()
    {
        // Returns the first inactive object or grows the pool by one. The object comes back still
        // inactive, so the caller must activate it to claim it.
        foreach (var pooled in objects)
        {
            if (!pooled.gameObject.activeSelf)
            {
                return pooled;
            }
        }
        return CreateObject();
    }

    T CreateObject()
    {   
        
        objects.AddLast(Object.Instantiate (prefab, parent).GetComponent<T>());
        objects.Last.Value.gameObject.SetActive(false);
        return objects.Last.Value;
    }
}
