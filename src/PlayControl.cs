/*
 * Alternates two PuzzlePage instances: one is on screen and the other holds the next puzzle.
 * isFirstPage decides which is CurrentPage and which is NextPage, and flipping it fires
 * onPageChanged. PlayNextPuzzle runs a camera transition from the outgoing page to the incoming
 * one, then reloads the page that just left the screen and starts play. Each load is padded to at
 * least splitTime before Play is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CameraTransitions;
using UnityEngine.Events;

public class PlayControl : MonoBehaviour
{
    public GameObject pagesRoot;
    public PuzzlePage puzzlePagePrefab;

    [Tooltip("Debug Only")]
    public PuzzlePage puzzlePage1;
    [Tooltip("Debug Only")]
    public PuzzlePage puzzlePage2;

    public UnityEvent onPageChanged;

    CameraTransition cameraTransition;
    CameraTransitionEffects transitionEffect;
    object[] transitionParams;

    public float splitTime = 0.8f;
    public float transactionTime = 1f;
    /// <summary>
    /// Stays true for the whole of doPlayNextPuzzle; while it is set, PlayNextPuzzle calls are
    /// dropped rather than queued.
    /// </summary>
    bool working;

    bool _isFirstPage = true;
    public bool isFirstPage {
        get {
            return _isFirstPage;
        }
        set {
            if (_isFirstPage != value)
            {
                _isFirstPage = value;
                onPageChanged.Invoke();
            }
        }
    }

    void Start()
    {
        // Needs a CameraTransition on this same GameObject, since SetTransitionEffect and every
        // transition use it.
        cameraTransition = GetComponent<CameraTransition>();
        ShowCameras(false);
        SetTransitionEffect();

        LoadAndPlayFirstPuzzle();

        // The isFirstPage setter fires only on a change, so the initial page state is announced
        // here explicitly.
        onPageChanged.Invoke();

    }

    void SetTransitionEffect()
    {
        transitionEffect = CameraTransitionEffects.Cube;
        transitionParams = new object[] { 0.5f, 0.4f, 0.3f, 2f };
        // Falls back to Fold when Cube is not supported; the parameter array is kept either way
        // and passed with every transition.
        if (!cameraTransition.CheckTransition(transitionEffect))
            transitionEffect = CameraTransitionEffects.Fold;

    }

    public PuzzlePage CurrentPage
    {
        get {
            return isFirstPage ? puzzlePage1 : puzzlePage2;
        }
    }

    public PuzzlePage NextPage
    {
        get {
            return !isFirstPage ? puzzlePage1 : puzzlePage2;
        }
    }

    public PuzzleControl GetPuzzleControl()
    {
        return CurrentPage.puzzleControl;
    }

    void ShowCameras(bool show = true)
    {
        // The current page's camera gets the higher depth so it draws over the other page while
        // both are active; Start passes false to keep the next page hidden.
        CurrentPage.camera.depth = 1;
        NextPage.camera.depth = -1;
        NextPage.gameObject.SetActive(show);
    }


    public void LoadAndPlayFirstPuzzle()
    {
        StartCoroutine(doLoadAndPlayFirstPuzzle());
    }

    IEnumerator doLoadAndPlayFirstPuzzle()
    {
        var time = Time.realtimeSinceStartup;

        CurrentPage.LoadCurrent();
        NextPage.LoadNext();
        if (CurrentPage.puzzleControl.isUnlocked)
            AdMan.Notify(AdMan.AdNotification.BeforePlay);

        // Pads the load to splitTime. With splitTime 0.8 and a load taking 0.3 s the wait is 0.5
        // s; a load longer than 0.8 s clamps the wait to 0.01 s.
        time = Mathf.Clamp(splitTime - (Time.realtimeSinceStartup - time), 0.01f, splitTime);
        yield return new WaitForSeconds(time);

        CurrentPage.puzzleControl.Play();
        if (CurrentPage.puzzleControl.isUnlocked)
            AdMan.Notify(AdMan.AdNotification.Play);
    }

    public void PlayNextPuzzle()
    {
        if (working)
            return;

        StartCoroutine(doPlayNextPuzzle());
    }

    IEnumerator doPlayNextPuzzle()
    {
        working = true;

        AdMan.Notify(AdMan.AdNotification.HideFlexiAd);
        ShowCameras(true);

        // Waits one frame so the just-activated next page is live before the transition starts.
        yield return 0;

        {
            Camera cameraA;
            Camera cameraB;
            // The cameras are picked before the flip, so cameraA is always the outgoing page.
            if (isFirstPage)
            {
                cameraA = puzzlePage1.camera;
                cameraB = puzzlePage2.camera;
            }
            else
            {
                cameraA = puzzlePage2.camera;
                cameraB = puzzlePage1.camera;
            }

            isFirstPage = !isFirstPage;

            cameraTransition.ProgressMode = CameraTransition.ProgressModes.Manual;
            cameraTransition.DoTransition(transitionEffect, cameraA, cameraB, transactionTime, EaseType.Quad, EaseMode.Out, transitionParams);

            yield return 0;
        }

        cameraTransition.ProgressMode = CameraTransition.ProgressModes.Automatic;

        // After this wait the old page is NextPage, and it is reloaded off screen with the
        // following puzzle.
        yield return new WaitForSeconds(transactionTime);

        if (CurrentPage.puzzleControl.isUnlocked)
            AdMan.Notify(AdMan.AdNotification.BeforePlay);

        var time = Time.realtimeSinceStartup;
        NextPage.LoadNext();
        time = Mathf.Clamp(splitTime - (Time.realtimeSinceStartup - time), 0.01f, splitTime);
        yield return new WaitForSeconds(time);

        CurrentPage.puzzleControl.Play();
        if (CurrentPage.puzzleControl.isUnlocked)
            AdMan.Notify(AdMan.AdNotification.Play);

        working = false;
    }

    public void DebugPlayFinish()
    {
        CurrentPage.puzzleControl.DebugPlayFinish();
    }
}
