/*
 * Lazily loads the store catalogue asset from Resources and exposes static lookups over its item
 * list by index, by key, or by amount and currency.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Purchasing;

[CreateAssetMenu (menuName = "GameConfigs/Base/StoreItemsAsset")]
public class StoreItems : ScriptableObject
{
	#region Singleton
	static StoreItems current;

	static StoreItems Current
	{
		get
		{
			// The first access of Current loads the asset; later accesses reuse the cached field.
			if (current == null) return Init();
			else return current;
		}
	}

	static StoreItems Init()
	{
		// Takes the first StoreItems asset found anywhere under Resources; with none, indexing
		// throws.
		current = Resources.LoadAll<StoreItems>(string.Empty)[0];

		// Side data is applied only when the prefs key exists.
		if(PlayerPrefs.HasKey(Constants.ManagedStoreItemsDBValuesPrefsKey))
		{
			UpdateWithSideData();
		}
	

		return current;
	}

	/// <summary>
	/// Refreshes a loaded catalogue, or loads it if nothing is cached yet.
	/// </summary>
	public static void CallUpdateValues()
	{
		if(current != null)
		{
			UpdateWithSideData();
		}
		else
		{
			Init();
		}

	}

	static void UpdateWithSideData()
	{
	}
	#endregion

	[Serializable]
	public class StoreItem
	{
		public string Key;

		public Sprite Ico;

		public TypeProduct Product;

		public int CountGoods;

        public TypeMoney TypeMoney;

		public bool noAds;
	}


	public List<StoreItem> All;

	public static int GetCountItems => Current.All.Count;

	public static StoreItem Get(int id)
	{
		return Current.All[id];
	}

	public static StoreItem Get(string key)
	{
		// Returns null when no item has the key; with duplicates the first wins.
		return Current.All.Find(x => x.Key == key);
	}

	public static int GetId(string key)
	{
		// Returns -1 when the key is absent.
		return Current.All.FindIndex(x => x.Key == key);
	}

	public static List<string> AllKeys
	{
		get
		{
			return Current.All.Select(x => x.Key).ToList();
		}
	}

	public static string GetNamesIds()
	{
		string names = string.Empty;

		for (int i = 0; i < Current.All.Count; i++)
		{
			// The loop condition goes through Current first, so the field is loaded before it is
			// read here.
			names += current.All[i].Key + "\n";
		}

		return names;
	}

	public static Sprite FindGoodsSprite(int countGoods, TypeMoney typeMoneyGoods)
	{	
		// Reads the cached field directly, so an earlier access must have loaded the asset.
		StoreItem item = current.All.FirstOrDefault(x => x.CountGoods == countGoods && x.TypeMoney == typeMoneyGoods);

		if(item != null)
		{
			return item.Ico;
		}

		// With no match on both amount and currency, falls back to the icon of the eighth entry,
		// which needs at least eight items.
		return current.All[7].Ico;
	}	

	
}
