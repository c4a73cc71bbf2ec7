using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small helpers: sound effects on one shared AudioSource, tweens, timeouts, device model, background aspects.
/// </summary>
public static class MyUtils
{
    static AudioSource audioSource;

    static AudioSource GetAudioSource()
    {
        // Created on first use and kept across scene loads, so a sound survives the scene change.
        if (!audioSource)
        {
            var obj = new GameObject("MyUtils Audio");
            Object.DontDestroyOnLoad(obj);
            audioSource = obj.AddComponent<AudioSource>();
        }
        return audioSource;
    }

    static float Play(AudioClip clip, bool stopOthers, float volume)
    {
        if (!clip) { return 0; }
        var source = GetAudioSource();
        if (stopOthers)
        {
            source.Stop();
        }
        source.PlayOneShot(clip, volume);
        return clip.length;
    }

    /// <summary>
    /// Returns the clip length, 0 with no clip. stopOthers stops the sounds still playing on the shared
    /// source first; false lets them overlap.
    /// </summary>
    public static float PlayClip(AudioClip clip, bool stopOthers = false)
    {
        return Play(clip, stopOthers, 1f);
    }

    public static float PlayClip(AudioClip clip, float volume)
    {
        return Play(clip, false, volume);
    }

    public static void PlaySound(AudioClip clip)
    {
        Play(clip, false, 1f);
    }

    /// <summary>
    /// A coroutine step that sets from..to over time seconds, a value a frame, and to at the end.
    /// </summary>
    public static IEnumerator Tween(float from, float to, float time, System.Action<float> set)
    {
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            set(Mathf.Lerp(from, to, t / time));
            yield return null;
        }
        set(to);
    }

    /// <summary>
    /// True once timeout seconds have passed since startTime; then startTime is set to now.
    /// </summary>
    public static bool IsTimeoutReached(ref float startTime, float timeout)
    {
        float now = Time.realtimeSinceStartup;
        if (now - startTime < timeout) { return false; }
        startTime = now;
        return true;
    }

    public static void DestroyAllChilds(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    /// <summary>
    /// There is no editor at run time, so the message is logged as an error.
    /// </summary>
    public static void DisplayEditorDialog(string title, string message, string ok)
    {
        Debug.LogError("* " + title + ": " + message);
    }

    /// <summary>
    /// The true aspects of backgrounds stored square, from Resources/ImageAspects.txt (name=aspect lines).
    /// </summary>
    public static class ImageAspects
    {
        static Dictionary<string, float> aspects;

        public static float Get(string resName)
        {
            if (aspects == null)
            {
                aspects = new Dictionary<string, float>();
                var data = Resources.Load<TextAsset>("ImageAspects");
                if (data)
                {
                    foreach (var line in data.text.Split('\n'))
                    {
                        var parts = line.Split('=');
                        float aspect;
                        if (parts.Length == 2 && float.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out aspect))
                        {
                            aspects[parts[0].Trim()] = aspect;
                        }
                    }
                }
                else
                {
                    Debug.LogError("* ImageAspects not found");
                }
            }
            float value;
            return aspects.TryGetValue(resName, out value) ? value : 1f;
        }
    }
}
