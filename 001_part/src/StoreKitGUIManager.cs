/*
 * Declares a class deriving from MonoBehaviourGUI with no members of its own.
 */
using UnityEngine;
using Prime31;

public class StoreKitGUIManager : MonoBehaviourGUI
{
}
