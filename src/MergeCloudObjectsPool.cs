using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The clouds shown where cats merge. A cloud comes back to the pool when its animation ends.
/// </summary>
public class MergeCloudObjectsPool : MonoBehaviour
{
    [SerializeField]
    private MergeCloudObjectScript mergeCloudPrefab;

    private static MergeCloudObjectsPool instance;

    private readonly Stack<MergeCloudObjectScript> freeClouds = new Stack<MergeCloudObjectScript>();

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// The cloud is a child of the pool; Show takes a local position.
    /// </summary>
    public static MergeCloudObjectScript GetMergeCloud()
    {
        return instance.TakeCloud();
    }

    private MergeCloudObjectScript TakeCloud()
    {
        if (freeClouds.Count > 0)
        {
            return freeClouds.Pop();
        }
        MergeCloudObjectScript cloud = Instantiate(mergeCloudPrefab, transform);
        cloud.gameObject.SetActive(true);
        cloud.Init();
        cloud.CloudShowedAction = freeClouds.Push;
        return cloud;
    }
}
