/*
 * Empty subclass of Prime31's MonoBehaviourGUI that adds no members.
 */
using UnityEngine;


public class IAPGuiManager : Prime31.MonoBehaviourGUI
{
}
