using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts cats on the field (as children of this object), finds a twin for a dropped or tapped cat,
/// turns a finished merge into the next level's cat, and relays taps. Cat objects are kept for reuse:
/// a cat that is hidden or switched off is taken again for the next cat.
/// </summary>
public class CatController : MonoBehaviour
{
    /// <summary>
    /// Raised after each merge with the id of the new cat.
    /// </summary>
    public static event Action<int> CatsMergedEvent;

    public event Action CatClickEvent;
    public event Action<Cat> CatClickAdvanceEvent;
    public event Action CreatedNewCatEvent;

    /// <summary>
    /// The cat shown last.
    /// </summary>
    public Cat lastCat;

    [SerializeField]
    private Cat catPrefab;

    private readonly List<Cat> cats = new List<Cat>();

    public void Init()
    {
        // The event is static: handlers left from an earlier load of the scene are dropped.
        CatsMergedEvent = null;
    }

    public GameObject GetCatsParent()
    {
        return gameObject;
    }

    public void ShowCat(CatItem catItem, bool withPlaySound, bool spawnDiamond, bool withLanding)
    {
        Cat cat = TakeFreeCat();
        cat.gameObject.name = "Cat" + catItem.Id;
        cat.gameObject.SetActive(true);
        cat.Init();
        cat.catTapDragLogic.ClickEvent += () => CatClicked(cat);
        lastCat = cat;
        cat.BecomeNewCat(catItem, withPlaySound, spawnDiamond, withLanding);
        CreatedNewCatEvent?.Invoke();
    }

    /// <summary>
    /// The cats on the field that can be tapped: shown, set up, and not merging.
    /// </summary>
    public List<Cat> GetAllActiveCats()
    {
        return cats.Where(cat => cat.gameObject.activeSelf && cat.catTapDragLogic.IsActive && !cat.IsMergingCat).ToList();
    }

    public Cat FindHighestLevelCat()
    {
        return GetAllActiveCats().OrderByDescending(cat => cat.GetId).FirstOrDefault();
    }

    public void HideAllCat(float time)
    {
        foreach (Cat cat in GetAllActiveCats())
        {
            cat.HideCat(time, true);
        }
    }

    public void DeactivateAllCats()
    {
        foreach (Cat cat in GetAllActiveCats())
        {
            cat.HideCat(0f);
        }
    }

    public void RefreshHatsForActiveCats()
    {
        foreach (Cat cat in GetAllActiveCats())
        {
            cat.RefreshHat();
        }
    }

    public void StartLightingActiveCats()
    {
        foreach (Cat cat in GetAllActiveCats())
        {
            cat.StartLighting();
        }
    }

    /// <summary>
    /// The last shown cat turns into the next level on its own.
    /// </summary>
    public void LastCreatedCatEvolving()
    {
        if (GetAllActiveCats().Contains(lastCat))
        {
            lastCat.EvolveWithoutPair();
        }
    }

    private Cat TakeFreeCat()
    {
        Cat cat = cats.FirstOrDefault(item => !item.gameObject.activeSelf);
        if (cat != null)
        {
            return cat;
        }
        cat = Instantiate(catPrefab, transform);
        cat.KillMeAction = item => item.gameObject.SetActive(false);
        cat.FindPairFunc = FindPair;
        cat.MergeStartEvent += CatMergeStarted;
        cats.Add(cat);
        return cat;
    }

    private void CatClicked(Cat cat)
    {
        CatClickEvent?.Invoke();
        CatClickAdvanceEvent?.Invoke(cat);
    }

    /// <summary>
    /// The nearest other cat of the same level whose centre is within two of the cat's scales
    /// (RadiusOfMergeCats is that distance squared in scale units), so the two cats overlap.
    /// </summary>
    private Cat FindPair(Cat cat)
    {
        float scale = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, cat.GetId).ScaleFactorWithMultiply;
        float maxSqrDistance = Constants.RadiusOfMergeCats * scale * scale;
        return GetAllActiveCats()
            .Where(other => other != cat && other.GetId == cat.GetId && (other.GetPosition - cat.GetPosition).sqrMagnitude <= maxSqrDistance)
            .OrderBy(other => (other.GetPosition - cat.GetPosition).sqrMagnitude)
            .FirstOrDefault();
    }

    private void CatMergeStarted(Cat cat, Vector3 position)
    {
        int idNewCat = cat.GetId + 1;
        cat.MergeEndEvent += () => CatsMerged(idNewCat, position);
    }

    private void CatsMerged(int idNewCat, Vector3 position)
    {
        GameController.Instance.CreateCat(idNewCat, position, false);
        MergeCloudObjectsPool.GetMergeCloud().Show(position, Vector3.one * 0.3f);
        CatsMergedEvent?.Invoke(idNewCat);
    }
}
