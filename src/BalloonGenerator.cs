/*
 * Spawns balloons along the bottom of its panel for generationTime seconds, or until StopBalloons.
 * It then waits disablePanelTime, fires onFinishBalloons and deactivates itself. Enabling the
 * panel sets generate, which the next Update turns into a single GenerateBalloons call, and
 * disabling it destroys every child balloon. Each balloon gets a random sprite from the Balloons
 * resources folder and a speed between balloonSpeed.x and balloonSpeed.y. It also gets half the
 * panel height as its destroy height.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BalloonGenerator : MonoBehaviour
{
    public AudioClip sound;
    public float soundVolume = 0.7f;

    [Tooltip("Время генерации в секундах")]
    public float generationTime = 20f;
    [Tooltip("Время после генерации до Disable в секундах")]
    public float disablePanelTime = 2f;
    [Tooltip("Шаров в секунду на 1000 пикселов ширины")]
    public float generationSpeed = 4f;
    [Tooltip("Пикселов в секунду")]
    public Vector2 balloonSpeed = new Vector2(50, 100);
    public Balloon balloonPrefab;
    [Tooltip("Загружаются автоматически из ресурсов")]
    public Sprite[] sprites;

    public UnityEvent onFinishBalloons;

    RectTransform rt;
    bool _stopBalloons;
    public bool generate;

    void Start()
    {
        rt = GetComponent<RectTransform>();

        sprites = Resources.LoadAll<Sprite>("Balloons/");
        if (sprites.Length == 0)
        {
            Debug.Log("* Error: BalloonGenerator sprites not found");
        }
    }

    void Update()
    {
        if (generate)
        {
            generate = false;
            GenerateBalloons();
        }
    }

    public void GenerateBalloons()
    {
        MyUtils.PlayClip(sound, soundVolume);
        StartCoroutine(doGenerateBalloons());
    }

    IEnumerator doGenerateBalloons ()
    {
        _stopBalloons = false;
        var time = 0f;
        while (time < generationTime && !_stopBalloons)
        {
            GenerateBalloon();

            // Interval falls as the panel widens: at 4 balloons per second per 1000 px, a 2000 px
            // panel waits 1/(4*2) = 0.125 s; zero width or speed makes the wait infinite.
            var waitTime = 1f / (generationSpeed * rt.rect.width / 1000f);
            yield return new WaitForSeconds(waitTime);

            // Generation time is the sum of requested waits, not measured elapsed time.
            time += waitTime;
        }

        yield return new WaitForSeconds(disablePanelTime);

        onFinishBalloons.Invoke();
        gameObject.SetActive(false);
    }

    Balloon GenerateBalloon()
    {
        var balloon = Object.Instantiate(balloonPrefab);
        balloon.transform.SetParent(transform, false);
        var startPos = new Vector2(Random.Range(-rt.rect.width / 2, rt.rect.width / 2), -rt.rect.height / 2);
        balloon.GetComponent<RectTransform>().anchoredPosition = startPos;
        balloon.GetComponent<UnityEngine.UI.Image>().sprite = sprites[Random.Range(0, sprites.Length)];
        balloon.speed = Mathf.Lerp(balloonSpeed.x, balloonSpeed.y, Random.Range(0f, 1f));
        // Each balloon is removed once its bottom passes half the panel height, the same distance
        // above centre that it started below.
        balloon.destroyY = rt.rect.height / 2f;
        return balloon;
    }

    public void StopBalloons()
    {
        _stopBalloons = true;
    }

    void OnEnable()
    {
        generate = true;
    }

    void OnDisable()
    {
        MyUtils.DestroyAllChilds(transform);
    }
}
