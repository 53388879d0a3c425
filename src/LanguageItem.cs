/*
 * Holds an integer index on a scene object, set in the Inspector or by other code.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour {

    public int index;
}
