/*
 * Plays an intro comic once by showing the children of Parent one after another. If the comic was
 * already seen, scene 0 loads at once; after the last page, coins are granted and saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ComicsController:MonoBehaviour
{
	public Transform Parent;

	private int current = 0;
	
	private void Start()
	{
		if (PlayerData.PlayerStatisticData.IsComicsShown)
		{
			SceneManager.LoadScene(0);
			return;
		}
		
		PlayerData.PlayerStatisticData.IsFirstPlay = true;
		
		Show(0);
	}

	private void Show(int id)
	{
		// Moving past the last page, or starting with no pages, ends the comic. The flag is saved
		// together with 2500 coins before scene 0 loads.
		if (id >= Parent.childCount)
		{
			PlayerData.PlayerStatisticData.IsComicsShown = true;
			PlayerData.PlayerResourcesData.AddMoney(2500,TypeMoney.Coin,true);
			PlayerData.Save();
			SceneManager.LoadScene(0);
			return;
		}

		current = id;
		
		for (int i = 0; i < Parent.childCount; i++)
		{
			// Only the page at id stays active.
			Parent.GetChild(i).gameObject.SetActive(i == id);
		}
	}

	public void OnNext()
	{
		Show(current+1);
	}
}
