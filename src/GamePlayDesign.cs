/*
 * Runs one gameplay level: Awake places the selected level's vehicle, Start loads fuel and sound
 * settings, Update drives the fuel needle, the empty-tank check and refilling, and ButtonsControl
 * handles every UI button by name. Fuel lives in the static RCC_CarControllerV3.fuelValue, which
 * doubles as the needle angle, so higher values mean less fuel. Failing takes two delayed steps
 * (Levelfail, then InvokeLevelfail), and LevelComplete cancels those pending invokes before
 * showing its own panel. Results reach the menu scene through the static isLevelCompleted and the
 * "levels" preference.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayDesign : MonoBehaviour {

	public GameObject HUD;
	public GameObject ShiftGear;
	public GameObject InstructionPanel;
	public GameObject InstructionPanelFor1stLevel;
	public GameObject LevelCompletePanel;
	public GameObject LevelFailPanel;
	public GameObject LevelPausePanel;
	/// <summary>
	/// Index 0 holds one vehicle per level and index 1 one spawn point per level, both ordered by
	/// level.
	/// </summary>
	public Transform[] Vehicles_and_Pos;
	public Sprite[] EngineOnOff;
	public Button EngineButton;
	public Button controls;
	
	[Header("Fuel Setting")]
	public Transform fuelNeedle;
	public GameObject FuelRefillButton;
	public bool isFuelRefil;

	/// <summary>
	/// Static so it survives the scene load; mainMenu.Start reads it to open the level selection
	/// panel.
	/// </summary>
	public static bool isLevelCompleted;
	public GameObject[] Gas_Brake;

	public static GamePlayDesign instance;

	void Awake () {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		isLevelCompleted = false;
		// Levels are 1-based while children are 0-based, so level 3 activates and places child 2.
		Vehicles_and_Pos [0].transform.GetChild (LevelSelection.currentLevel - 1).gameObject.SetActive (true);
		
		Vehicles_and_Pos [0].transform.GetChild (LevelSelection.currentLevel - 1).position = Vehicles_and_Pos [1].transform.GetChild (LevelSelection.currentLevel - 1).position;
		Vehicles_and_Pos [0].transform.GetChild (LevelSelection.currentLevel - 1).rotation = Vehicles_and_Pos [1].transform.GetChild (LevelSelection.currentLevel - 1).rotation;
	}

	void Start () {

		instance = this;
		isFuelRefil = false;

		// The value chosen through LevelSelection.Fuel is the starting needle angle.
		RCC_CarControllerV3.fuelValue = LevelSelection.currentFuel;

		if (LevelSelection.currentLevel == 1) {
			InstructionPanelFor1stLevel.SetActive (true);
		}

		// A stored 0 means sound on and 1 means muted; mainMenu writes the same key.
		if (PlayerPrefs.GetInt ("music") == 0) {
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}

	}

	void Update () {

		fuelNeedle.transform.localEulerAngles = new Vector3 (0, 0, RCC_CarControllerV3.fuelValue);

		// Update runs every frame, so this schedules a new Invoke each frame until the fail panel
		// shows; InvokeLevelfail shows it once, and only while the tank is empty and not complete.
		if (RCC_CarControllerV3.fuelValue >= 110 && !LevelFailPanel.activeSelf) {
			Invoke ("Levelfail", 5f);
		}

		if (isFuelRefil) {
			// Each frame closes a fraction of the gap to zero equal to deltaTime, e.g. 100 with a
			// 0.02 s frame becomes 98.
			RCC_CarControllerV3.fuelValue = Mathf.Lerp (RCC_CarControllerV3.fuelValue, 0f, Time.deltaTime);
			// The lerp only approaches zero, so it is snapped there once it falls below 1.
			if (RCC_CarControllerV3.fuelValue < 1) {
				isFuelRefil = false;
				RCC_CarControllerV3.fuelValue = 0f;
			}
		}

	}
	
	public void ButtonsControl(string btnName) {

		// Refill only starts when the value is above zero, and hiding the button's image leaves it
		// invisible afterwards.
		if (btnName == "fuelRefil" && RCC_CarControllerV3.fuelValue > 0) {
			isFuelRefil = true;
			FuelRefillButton.GetComponent<Image>().enabled = false;
		} else if(btnName == "carWashToken"){
			GameObject.FindGameObjectWithTag("Player").GetComponent<vehicleControll>().CarWashProgram(true);
		} else if(btnName == "carWashExit"){
			GameObject.FindGameObjectWithTag("Player").GetComponent<vehicleControll>().CarWashProgram(false);
		}
		
		else if(btnName == "home"){
			Time.timeScale = 1f;
			Application.LoadLevel(0);
		}
		else if(btnName == "retry"){
			Time.timeScale = 1f;
			Application.LoadLevel(Application.loadedLevel);
		}
		else if(btnName == "pause"){
			HUD.SetActive(false);
			LevelPausePanel.SetActive(true);
			Time.timeScale = 0.0001f;
			AdsManager.Instance.ShowUnityAdmobHeyzap();
		}
		else if(btnName == "resume"){
			Time.timeScale = 1f;
			HUD.SetActive(true);
			LevelPausePanel.SetActive(false);
		}
		else if(btnName == "next"){
			Time.timeScale = 1f;
			isLevelCompleted = true;
			// Loads the previous scene by build index; the flag makes mainMenu open its level
			// selection panel there.
			Application.LoadLevel(Application.loadedLevel-1);
		}
		else if(btnName == "controls"){
			controls.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("click");
		}
		else if(btnName == "steer"){
			RCC_Settings.instance.useAccelerometerForSteering = false;
			RCC_Settings.instance.useSteeringWheelForSteering = true;
			controls.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("click");
		}
		else if(btnName == "tilt"){
			RCC_Settings.instance.useAccelerometerForSteering = true;
			RCC_Settings.instance.useSteeringWheelForSteering = false;
			controls.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("click");
		}
		else if(btnName == "buttons"){
			RCC_Settings.instance.useAccelerometerForSteering = false;
			RCC_Settings.instance.useSteeringWheelForSteering = false;
			controls.transform.parent.gameObject.GetComponent<Animator>().SetTrigger("click");
		}
		else if(btnName == "ok"){
			// The first OK press swaps in the "Start the Engine" text and the second child's
			// images; the next press sees that text and closes the panel.
			if(InstructionPanelFor1stLevel.transform.GetChild(0).GetComponent<Text>().text == "Start the Engine"){
				InstructionPanelFor1stLevel.SetActive(false);
			}
			else{
				InstructionPanelFor1stLevel.transform.GetChild(0).GetComponent<Text>().text = "Start the Engine";
				InstructionPanelFor1stLevel.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
				InstructionPanelFor1stLevel.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
			}
			// Resumes time after either press.
			Time.timeScale = 1f;
		}
	}

	public void LevelComplete(){
		// Cancels every pending invoke on this behaviour, including queued Levelfail and
		// InvokeLevelfail calls, so a finished level cannot then fail.
		CancelInvoke();
		Invoke("InvokeLevelComplete" , 1f);
	}

	public void Levelfail(){
		// With the 5 s delay from Update, the fail panel appears at least 6 s after the value
		// reaches 110.
		Invoke("InvokeLevelfail" , 1f);
	}

	public void InvokeLevelComplete(){
		if(!LevelCompletePanel.activeSelf){
			HUD.SetActive(false);
			LevelCompletePanel.SetActive(true);

			// The key holds the highest completed level and only rises; a stored 3 lets
			// LevelSelection enable button children 0 to 3.
			if(LevelSelection.currentLevel >= PlayerPrefs.GetInt("levels") && LevelSelection.currentLevel < 11){
				PlayerPrefs.SetInt("levels", LevelSelection.currentLevel);
			}
			AdsManager.Instance.ShowUnityAdmobHeyzap();
		}
	}

	public void InvokeLevelfail(){
		// Checked again at fire time, so a refill or a completion during the delay keeps the fail
		// panel hidden.
		if(!LevelFailPanel.activeSelf && !LevelCompletePanel.activeSelf && RCC_CarControllerV3.fuelValue >= 110){
			HUD.SetActive(false);
			LevelFailPanel.SetActive(true);
			AdsManager.Instance.ShowHeyzappUnityAndAdmob();
		}
	}

}
