/*
 * An empty MonoBehaviour with no fields or handlers, so attaching it adds no behavior.
 */
using UnityEngine;


public class IosEventListener : MonoBehaviour
{
}
