// Stand-in for NGUI (the UI kit): a stand-in written from its callers in src/, not the maker's code.
using UnityEngine;

public static class NGUITools {
	public static void SetActive (GameObject go, bool state) { go.SetActive(state); }
}

public class UILabel : MonoBehaviour {
	public string text;
}
