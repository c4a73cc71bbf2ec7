/*
 * On a click, plays a sound and adds the clip to the Animation under a fixed name and plays it.
 * After the clip's length it deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class ptero : MonoBehaviour, IPointerClickHandler
{

    public AudioClip sound;
    public Animation anim;
    public AnimationClip clip;

    const string tempName = "MyNewClipToPlay";

    // Use this for initialization
    void Start () 
    {
    }

    private float startTime;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (MyUtils.IsTimeoutReached(ref startTime, 3.0f)) {
            StartCoroutine(PlayAnimation());
        }
    }

    IEnumerator PlayAnimation()
    {
        MyUtils.PlayClip(sound, false);
        // Every play adds the same clip again under the same fixed name before playing it by that
        // name.
        anim.AddClip(clip, tempName);
        anim.Play(tempName);
        // Waits exactly the clip's length, so the object is hidden when the animation ends.
        yield return new WaitForSeconds(clip.length);
        gameObject.SetActive(false);
    }
}
