/*
 * Loads scenes by AppScenes value, casting the enum to a build index. It records the requested
 * scene in currentScene before loading, either at once or through a Transition lasting
 * LoadLevelDuration seconds in the given or default color.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public static class AppSceneLoader
{
	
	public static float LoadLevelDuration = 0.7f;
    public static Color DefaultColor = new Color(0.207f, 0.686f, 0.971f, 1f);
    public static AppScenes currentScene = AppScenes.Scene_Main;

    public static void LoadScene(AppScenes scene) {
        currentScene = scene;
        SceneManager.LoadScene((int)scene);
    }


    public static void LoadSceneTransition(AppScenes scene)
    {
        LoadSceneTransition(scene, DefaultColor);
    }

    public static void LoadSceneTransition(AppScenes scene, Color color)
    {
        currentScene = scene;
        Transition.LoadLevel(scene, LoadLevelDuration, color);
    }

}
