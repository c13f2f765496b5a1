/*
 * Acts as a singleton that turns vsync off and caps the frame rate at 30. It sets instance before
 * building dataApi and dataManager, because user setup reads through it, and initialises dataApi
 * first. The current user is saved every 30 seconds, on quit and on losing focus.
 */
using UnityEngine;

public class GM : MonoBehaviour {
	public static GM instance = null;
	
	public dataApi dataApi;
	public DataManager dataManager;

    private float repeatSaveTime = 30;

    void Awake () {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;

		instance = this;
        dataApi = new dataApi ();
		dataManager = new DataManager ();
        init();
        InvokeRepeating("RepeatSave", repeatSaveTime, repeatSaveTime);
    }

    private void init()
    {
        dataApi.init();
		dataManager.init ();
    }

    private void RepeatSave()
    {
        dataManager.getCurUser().save();
    }

    void OnApplicationQuit()
    {
        dataManager.getCurUser().save();
    }

	void OnApplicationFocus(bool focus) {
		if (!focus) {
			dataManager.getCurUser ().save ();
		}
	}
}
