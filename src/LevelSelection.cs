/*
 * Unlocks level buttons from saved progress and, on selection, stores the chosen level in the
 * static fields that GamePlayDesign reads after the next scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

	public static int currentLevel = 3;
	public static int currentFuel;

	public GameObject levelPanel;
	public GameObject loadinPanel;

	void Start () {

		// The bound is inclusive and GetInt returns 0 when unset, so a new player gets button 0
		// only.
		for (int i = 0; i <= PlayerPrefs.GetInt ("levels"); i++) {
			levelPanel.transform.GetChild (i).GetComponent<Button> ().interactable = true ;
		}
		
	}
	
	void Update () {
	
	}

	public void LevelSelect(int level){
		currentLevel = level;
		loadinPanel.SetActive (true);
		// Loads the scene after this one by build index.
		Application.LoadLevelAsync (Application.loadedLevel + 1);
		AdsManager.Instance.ShowInterstitial ();
	}

	public void Fuel(int fuel){
		currentFuel = fuel;
	}

	public void back(){
		Application.LoadLevel (Application.loadedLevel - 1);				 
	}

}
