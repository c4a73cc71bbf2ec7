/*
 * A component with no members that also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ParentalGateUpdateButtons: MonoBehaviour {
	
}
