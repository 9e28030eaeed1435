using UnityEngine;

/// <summary>
/// Progress and settings kept in PlayerPrefs, one key per value (arrays: one key per entry).
/// The purchase receipt is written only by the billing listener; LoadData just checks it.
/// The chosen player is not kept: menu02 sets it and the menu loads the saves again after it.
/// </summary>
public static class SaveManager {

	// PlayerPrefs key of the purchase receipt, and the receipt written after a purchase.
	public static string pirkimoIndeksas = "pirkimas";
	public const string PIRKIMO_KVITAS = "kvitas-pilna-versija";

	// Keys not saved yet keep the values Registry holds (a new game's).
	public static void LoadData () {
		for (int i = 0; i < Registry.levelLocked.Length; i++) {
			Registry.levelLocked[i] = PlayerPrefs.GetInt("levelLocked" + i, Registry.levelLocked[i]);
			Registry.levelStars[i] = PlayerPrefs.GetInt("levelStars" + i, Registry.levelStars[i]);
		}
		Registry.audioOn = PlayerPrefs.GetInt("audioOn", Registry.audioOn ? 1 : 0) == 1;
		Registry.showControls = PlayerPrefs.GetInt("showControls", Registry.showControls ? 1 : 0) == 1;
		Registry.currentQuality = PlayerPrefs.GetInt("currentQuality", Registry.currentQuality);
		AudioListener.pause = !Registry.audioOn;
		AudioListener.volume = Registry.audioOn ? 1 : 0;
		QualitySettings.SetQualityLevel(Registry.currentQuality, true);
		Registry.nupirkta = PlayerPrefs.GetString(pirkimoIndeksas, "") == PIRKIMO_KVITAS ? "taip" : "ne";
	}

	public static void SaveData () {
		for (int i = 0; i < Registry.levelLocked.Length; i++) {
			PlayerPrefs.SetInt("levelLocked" + i, Registry.levelLocked[i]);
			PlayerPrefs.SetInt("levelStars" + i, Registry.levelStars[i]);
		}
		PlayerPrefs.SetInt("audioOn", Registry.audioOn ? 1 : 0);
		PlayerPrefs.SetInt("showControls", Registry.showControls ? 1 : 0);
		PlayerPrefs.SetInt("currentQuality", Registry.currentQuality);
	}

	// New game: only the first level open, no stars; then saved.
	public static void ResetData () {
		for (int i = 0; i < Registry.levelLocked.Length; i++) {
			Registry.levelLocked[i] = 0;
			Registry.levelStars[i] = 0;
		}
		Registry.levelLocked[Registry.MIESTAS_INDEX] = 1;
		SaveData();
	}
}
