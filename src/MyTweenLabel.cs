/*
 * Empty component: Start and Update have no statements.
 */
using UnityEngine;

public class MyTweenLabel : MonoBehaviour {



	void Start () {
	}
	
	void Update () {
	}
}
