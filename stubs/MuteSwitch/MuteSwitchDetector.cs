// Stand-in for the iOS mute-switch detector plugin: the native side's report arrives as a message the host can send.
using UnityEngine;
using UnityEngine.Events;

public class MuteSwitchDetector : MonoBehaviour
{
    public UnityEvent<bool> onMuteSwitchChanged = new UnityEvent<bool>();

    /// <summary>Sent by the native side (the host's `send`) with "true" or "false".</summary>
    public void OnMuteSwitchReport(string isMuted)
    {
        onMuteSwitchChanged.Invoke(string.Equals(isMuted, "true", System.StringComparison.OrdinalIgnoreCase));
    }
}
