/*
 * An empty subclass of Prime31's MonoBehaviourGUI that adds no members or behavior of its own.
 */
using UnityEngine;
using Prime31;

public class IosGUIManager : MonoBehaviourGUI {
}
