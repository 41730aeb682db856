/*
 * Keeps a Text showing the free-diamond counter string. It fills the text on Start and again on
 * each ChangeCounterEvent from the controller singleton, and it unsubscribes on destroy so the
 * event no longer calls into a destroyed label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeDiamondCountLabel : MonoBehaviour {
	Text label; 

	// Use this for initialization
	void Start () {
		Init ();
		Refresh ();
	}

	void Init(){
		label = GetComponent<Text> ();
		Subscribe ();
	}

	void Subscribe(){
		FreeDiamondCounterController.GetInstance().ChangeCounterEvent += Refresh;
	}

	void Unsubscribe(){
		FreeDiamondCounterController.GetInstance().ChangeCounterEvent -= Refresh;
	}

	void Refresh()
	{
		label.text = FreeDiamondCounterController.GetInstance ().RefreshLabel ();
	}

	void OnDestroy()
	{
		Unsubscribe ();
	}
}
