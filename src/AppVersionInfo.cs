/*
 * Asset holding an app id, a version code and a list of localized names, defaulting to NOT_DEFINED
 * and 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppVersionInfo : ScriptableObject {
    public AppInfo.ID AppId = AppInfo.ID.NOT_DEFINED;
    [Tooltip("последняя установленная версия")]
    public int VersionCode = 0;
    public List<string> localizedNames;
}
