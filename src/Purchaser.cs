/*
 * Exposes a static Purchaser field and a BuyFullVersion call that only logs an error.
 */
using UnityEngine;
using System.Security.Cryptography;


public class Purchaser : MonoBehaviour
{
	public static Purchaser purchaser;

	public void BuyFullVersion ()
	{
		Debug.LogError ("* BuyFullVersion() - not implemented");
	}

}
