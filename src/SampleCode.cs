/*
 * Holds one inspector-assigned Button and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleCode : MonoBehaviour
{
    public Button mButton;
}
