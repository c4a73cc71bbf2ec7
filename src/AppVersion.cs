/*
 * Turns the packed three-digit versionCode into dotted version strings.
 */
using UnityEngine;


public class AppVersion: MonoBehaviour {

	public const int versionCode = 212;//192 означает 1.9.2

    void Start()
    {
    }

    public static string Version {
		get {
            return VersionCodeToVString(versionCode);
		}
	}

    /// <summary>
    /// Splits the code into hundreds, tens and units: 212 gives "2.1.2", while 210 gives "2.1"
    /// because a zero last part is dropped. A code of 1234 puts 12 in the first part, giving
    /// "12.3.4".
    /// </summary>
    public static string VersionCodeToVString(int versionCode) {
        int v1 = versionCode / 100;
        int v2 = (versionCode - v1 * 100) / 10;
        int v3 = (versionCode - v1 * 100 - v2 * 10);
        if (v3 > 0) {
            return string.Empty + v1 + "." + v2 + "." + v3;
        }
        else {
            return string.Empty + v1 + "." + v2;
        }
    }

    public static string VersionCodeToVString4(int versionCode) {
        int v1 = versionCode / 100;
        int v2 = (versionCode - v1 * 100) / 10;
        int v3 = (versionCode - v1 * 100 - v2 * 10);
        return string.Empty + v1 + "." + v2 + "." + v3 + ".0";
    }
}
