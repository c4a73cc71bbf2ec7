/*
 * Holds settings for panel screen skipping and show/expand delays, plus static counters, as fields
 * only; it declares no methods that use them.
 */
using UnityEngine;

public class ShowHideKidozPanel : MonoBehaviour {

    static bool isPanelCreated = false;

    [Tooltip("Пропускаем это количество экранов перед показом рекламы, 0 - не пропускаем")]
    public int skipScreenCount = 1;
    [Tooltip("Remote Setting: Через это количество просмотра главного экрана раскрываем панель")]
    public int KidozPanelExpandSkipCount = 4;

    static int screenCount;
    static int expandScreenCount;

    public float showDelay = 1f;
    public float expandDelay = 0.5f;
}
