/*
 * A UI balloon that rises by speed units per second on its anchored position and destroys itself
 * once its bottom edge passes destroyY. Tapping it pops it with particles, a fade and a sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Balloon : MonoBehaviour, IPointerDownHandler
{
    public float speed = 1f;
    public float destroyDelay = 0.8f;
    [Tooltip("При достижении этой высоты уничтожаем")]
    public float destroyY = 500f;
    public ParticleSystem balloonPopParticle;
    public AudioClip[] popSounds;

    RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + speed * Time.deltaTime);

        // Subtracting the height means the whole balloon has cleared destroyY, e.g. height 100 and
        // destroyY 500 removes it once y exceeds 600.
        if(rt.anchoredPosition.y - rt.rect.height > destroyY)
        {
            Destroy(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        balloonPopParticle.gameObject.SetActive(true);
        var images = GetComponentsInChildren<UnityEngine.UI.Image>();
        foreach (var image in images)
        {
            // The fade is almost instant and raycasts are turned off, so a popped balloon can't be
            // tapped again during destroyDelay.
            image.CrossFadeAlpha(0f, 0.01f, true);
            image.raycastTarget = false;
        }

        Object.Destroy(gameObject, destroyDelay);

        // The first clip plays in about 70% of pops; in the other 30% any clip, the first
        // included, is picked at random.
        var clip = popSounds[0];
        if (Random.Range(0, 100) < 30)
        {
            clip = popSounds[Random.Range(0, popSounds.Length)];
        }
        MyUtils.PlayClip(clip, false);
    }
}
