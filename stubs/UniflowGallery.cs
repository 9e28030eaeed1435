// Stand-in for the Uniflow gallery (the level thumbnail strip): a stand-in written from its callers
// in src/, not the maker's code.
using UnityEngine;
using System.Collections.Generic;

public class UniflowGallery : MonoBehaviour {
	public int selectedThumbnail;
	public List<GameObject> photoList = new List<GameObject>();
}
