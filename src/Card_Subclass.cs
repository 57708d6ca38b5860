/*
 * Empty scriptable object type that card assets list as subclasses.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(menuName = "Create Card Subclass")]
public class Card_Subclass : SerializedScriptableObject
{
}
