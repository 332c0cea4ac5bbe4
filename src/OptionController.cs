/*
 * Loads, shows and saves two options, sound and the ubm flag, through PlayerPrefs.
 * OnActiveOptionPanel pauses time, disables other buttons and reloads the saved values into the
 * panel's radio-style buttons. OnSetOption applies the volume, pushes ubm to each bird, saves both
 * values and resumes. OnCloseOption resumes without saving, so toggles made since opening are
 * dropped when the panel next reloads. A ViewController is required on the same object.
 */
using UnityEngine;
using System;

[Serializable]
public class OptionController : MonoBehaviour {
	public GameObject optionButton;
	public GameObject optionPanel;
	public BoxCollider okButton;
	public BoxCollider closeButton;
	public BoxCollider seOnButton;
	public BoxCollider seOffButton;
	public GameObject seCheck;
	public BoxCollider unidentifiedOn;
	public BoxCollider unidentifiedOff;
	public GameObject ubmCheck;
	public GameObject birdsFolder;
	private ViewController vc;
	private float option_mute;
	private int option_ubm;
	
	public virtual void Start () {
		vc = (ViewController)gameObject.GetComponent(typeof(ViewController));
		CheckOptionSetting();
	}
	
	public virtual void Update () {
	}
	
	public virtual void CheckOptionSetting () {
		option_mute = PlayerPrefs.GetFloat("option_mute", -1);
		option_ubm = PlayerPrefs.GetInt("option_ubm", -1);
		// -1 means the value was never saved, and it is treated as sound on. A stored 0 means off.
		if(option_mute > 0 || option_mute == -1){
			SoundOn();
			option_mute = 1;
		}else{
			SoundOff();
		}
		// The volume is set to either 1 or 0 here.
		AudioListener.volume = option_mute;
		// An unsaved ubm value (-1) falls into the off branch.
		if(option_ubm > 0){
			UnidentifyOn();
		}else{
			UnidentifyOff();
		}
	}
	
	public virtual void OnActiveOptionPanel(GameObject e){
		// A timeScale of 0 freezes time-scaled updates while the panel is open.
		Time.timeScale = 0;
		vc.enabledButtons(false);
		// Re-reading the saved values discards toggles left over from a panel that was closed
		// without OK.
		CheckOptionSetting();
		optionPanel.SetActive(true);
		vc.addPanelScaleTween(optionPanel);
		vc.setViewState("Option");
	}
	
	public virtual void OptionPanelShowed () {
		// The OK and close colliders stay disabled from OnCloseOption until this runs.
		okButton.enabled = true;
		closeButton.enabled = true;
		okButton.gameObject.SetActive(false);
		okButton.gameObject.SetActive(true);
	}
	
	public virtual void OnCloseOption(GameObject e){
		okButton.enabled = false;
		closeButton.enabled = false;
		optionPanel.SetActive(false);
		vc.enabledButtons(true);
		Time.timeScale = 1;
		vc.setViewState("Game");
	}
	
	public virtual void OnSetOption(GameObject e){
		// Toggling sound only changes option_mute, and the volume changes only here on OK.
		AudioListener.volume = option_mute;
		foreach (Transform child in birdsFolder.transform) {
			// Every child of birdsFolder must carry a BirdStatus, or the call on a null cast
			// throws.
			var birdStatus = (BirdStatus)child.GetComponent(typeof(BirdStatus));
			birdStatus.setUnknownOption(option_ubm);
		}
		PlayerPrefs.SetFloat("option_mute", option_mute);
		PlayerPrefs.SetInt("option_ubm", option_ubm);
		optionPanel.SetActive(false);
		vc.enabledButtons(true);
		Time.timeScale = 1;
		vc.setViewState("Game");
	}
	
	
	public virtual void SoundOn () {
		option_mute = 1;
		// The selected button's collider is disabled so it cannot be pressed again, and the
		// opposite one becomes pressable.
		seOnButton.enabled = false;
		seOffButton.enabled = true;
		// The check mark is placed on the selected button and then shifted 40 local units left.
		seCheck.transform.position = seOnButton.transform.position;
		Vector3 position = seCheck.transform.localPosition;
		position.x = seCheck.transform.localPosition.x - 40;
		seCheck.transform.localPosition = position;
		seOnButton.gameObject.SetActive(false);
		seOnButton.gameObject.SetActive(true);
		seOffButton.gameObject.SetActive(false);
		seOffButton.gameObject.SetActive(true);
	}
	
	public virtual void SoundOff () {
		option_mute = 0;
		seOnButton.enabled = true;
		seOffButton.enabled = false;
		seCheck.transform.position = seOffButton.transform.position;
		Vector3 position = seCheck.transform.localPosition;
		position.x = seCheck.transform.localPosition.x - 40;
		seCheck.transform.localPosition = position;
		seOnButton.gameObject.SetActive(false);
		seOnButton.gameObject.SetActive(true);
		seOffButton.gameObject.SetActive(false);
		seOffButton.gameObject.SetActive(true);
	}
	
	public virtual void UnidentifyOn () {
		option_ubm = 1;
		unidentifiedOn.enabled = false;
		unidentifiedOff.enabled = true;
		ubmCheck.transform.position = unidentifiedOn.transform.position;
		Vector3 position = ubmCheck.transform.localPosition;
		position.x = ubmCheck.transform.localPosition.x - 40;
		ubmCheck.transform.localPosition = position;
		unidentifiedOn.gameObject.SetActive(false);
		unidentifiedOn.gameObject.SetActive(true);
		unidentifiedOff.gameObject.SetActive(false);
		unidentifiedOff.gameObject.SetActive(true);
	}
	
	public virtual void UnidentifyOff () {
		option_ubm = 0;
		unidentifiedOn.enabled = true;
		unidentifiedOff.enabled = false;
		ubmCheck.transform.position = unidentifiedOff.transform.position;
		Vector3 position = ubmCheck.transform.localPosition;
		position.x = ubmCheck.transform.localPosition.x - 40;
		ubmCheck.transform.localPosition = position;
		unidentifiedOn.gameObject.SetActive(false);
		unidentifiedOn.gameObject.SetActive(true);
		unidentifiedOff.gameObject.SetActive(false);
		unidentifiedOff.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Returns the in-memory value, which while the panel is open may be an unsaved toggle.
	/// </summary>
	public virtual int GetOptionUBM () { return option_ubm; }
}
