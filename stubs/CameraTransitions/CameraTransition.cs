// Stand-in for the CameraTransitions package's CameraTransition, a render effect: here it only switches the cameras.
using System.Collections;
using UnityEngine;

namespace CameraTransitions
{
    public enum CameraTransitionEffects { Cube, Fold }

    public class CameraTransition : MonoBehaviour
    {
        public enum ProgressModes { Automatic, Manual }

        /// <summary>Kept only: nothing is drawn, so the switch always runs on the game clock.</summary>
        public ProgressModes ProgressMode { get; set; }

        /// <summary>Every effect is "supported", as nothing is rendered.</summary>
        public bool CheckTransition(CameraTransitionEffects transition)
        {
            return true;
        }

        /// <summary>Enables cameraB at once and disables cameraA when the transition time has passed.</summary>
        public void DoTransition(CameraTransitionEffects transition, Camera cameraA, Camera cameraB, float transitionTime,
            EaseType easeType, EaseMode easeMode, params object[] parameters)
        {
            Debug.Log("* CameraTransition: " + transition);
            cameraB.enabled = true;
            StartCoroutine(DisableAfter(cameraA, transitionTime));
        }

        IEnumerator DisableAfter(Camera cameraA, float time)
        {
            yield return new WaitForSeconds(time);
            cameraA.enabled = false;
        }
    }
}
