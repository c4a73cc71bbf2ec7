/// <summary>
/// Scene build indexes.
/// </summary>
public enum AppScenes
{
    Scene_Main = 0
}
