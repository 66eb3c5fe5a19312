/*
 * Declares an empty component class importing Prime31, adding no members.
 */
using UnityEngine;
using Prime31;

public class StoreKitEventListener : MonoBehaviour
{
}
