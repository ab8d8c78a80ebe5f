/*
 * Drives the main menu panels, the sound toggle and back navigation. The sound choice is saved
 * under "music" with 0 for on and 1 for muted, the same key GamePlayDesign reads when a level
 * starts. After a completed level, Start opens level selection instead of the main panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class mainMenu : MonoBehaviour {

	public Button MusicButton;

	public Sprite[] music_on_off_Sprite;

	public string url_RateUs; // put your URL here
	private bool isMusic;

	public GameObject MainMenuPanel;
	public GameObject ModePanel;
	public GameObject LevelsSelectionPanel;
	public GameObject QuitPanel;

	void Start () {

		if (PlayerPrefs.GetInt ("music") == 0) {
			isMusic = true;
			MusicButton.image.sprite = music_on_off_Sprite [0];
			AudioListener.pause = false;
		} else {
			isMusic = false;
			MusicButton.image.sprite = music_on_off_Sprite [1];
			AudioListener.pause = true;
		}

		// Set by GamePlayDesign's "next" button before it loads this scene.
		if (GamePlayDesign.isLevelCompleted) {
			MainMenuPanel.SetActive(false);
			LevelsSelectionPanel.SetActive(true);
		}

		AdsManager.Instance.ShowBannerAtTop ();
		
	}
	
	void Update () {

		// On Android the hardware back button arrives as Escape.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			backPressOperations();
		}
		
	}

	public void ButtonsArg(string btnName){

		if (btnName == "play") {

			MainMenuPanel.SetActive(false);
			LevelsSelectionPanel.SetActive(true);

		}
		else if (btnName == "music") {
			
			// The flag, the saved preference, the listener pause and the sprite are changed
			// together so they stay consistent.
			isMusic = !isMusic;

			if (isMusic) {

				PlayerPrefs.SetInt ("music", 0);
				AudioListener.pause = false;
				MusicButton.image.sprite = music_on_off_Sprite [0];

			} else {

				PlayerPrefs.SetInt ("music", 1);
				AudioListener.pause = true;
				MusicButton.image.sprite = music_on_off_Sprite [1];

			}

		} else if (btnName == "rateUs") {

			Application.OpenURL(url_RateUs);

		} else if (btnName == "quit") {

			Application.Quit ();

		} else if(btnName == "back"){
			
			backPressOperations();

		}

	}

	void backPressOperations(){		// each of these operations will happen on hardware back press
		
		// Branches are checked in order and only the first active panel is handled: main opens
		// quit, while level selection and quit both return to main.
		if(MainMenuPanel.activeSelf){
			MainMenuPanel.SetActive(false);
			QuitPanel.SetActive(true);

			AdsManager.Instance.ShowInterstitial ();
		}else if(LevelsSelectionPanel.activeSelf){
			LevelsSelectionPanel.SetActive(false);
			MainMenuPanel.SetActive(true);

			AdsManager.Instance.ShowInterstitial ();
		}else if(QuitPanel.activeSelf){
			QuitPanel.SetActive(false);
			MainMenuPanel.SetActive(true);

			AdsManager.Instance.ShowInterstitial ();
		}

	}
	
}
