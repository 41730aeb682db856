using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts capsules on the field (as children of this object) and reports when one is opened. Capsule
/// objects are kept for reuse.
/// </summary>
public class CapsuleController : MonoBehaviour
{
    public event Action<Capsule> CapsuleOpenedEvent;

    [SerializeField]
    private Capsule capsulePrefab;

    private readonly List<Capsule> capsules = new List<Capsule>();
    private readonly List<Capsule> activeCapsules = new List<Capsule>();

    public void Init()
    {
    }

    public List<Capsule> GetActiveCapsules()
    {
        return activeCapsules;
    }

    /// <summary>
    /// Position is local to the capsules' parent; with animation the capsule falls from above the
    /// screen.
    /// </summary>
    public void SendCapsule(int index, Vector3 position, bool withAnimation)
    {
        Capsule capsule = capsules.FirstOrDefault(item => !item.gameObject.activeSelf);
        if (capsule == null)
        {
            capsule = Instantiate(capsulePrefab, transform);
            capsule.gameObject.name = "Capsule";
            capsule.Init();
            capsule.CapsuleHidEvent += item => item.gameObject.SetActive(false);
            capsules.Add(capsule);
        }
        capsule.gameObject.SetActive(true);
        // The capsule clears its handlers when it opens; one that was only hidden still has ours.
        capsule.CapsuleOpenedEvent -= CapsuleOpened;
        capsule.CapsuleOpenedEvent += CapsuleOpened;
        activeCapsules.Add(capsule);
        capsule.Show(index, position, withAnimation);
    }

    public void HideCapsules(float time)
    {
        foreach (Capsule capsule in activeCapsules)
        {
            capsule.HideCapsule(time);
        }
        activeCapsules.Clear();
    }

    private void CapsuleOpened(Capsule capsule)
    {
        activeCapsules.Remove(capsule);
        capsule.gameObject.SetActive(false);
        CapsuleOpenedEvent?.Invoke(capsule);
    }
}
