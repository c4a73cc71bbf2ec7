/*
 * Serializable per-piece data: mask colour and corners, away positions for two screen layouts, and
 * a flag. GetJson and LoadFromJson copy every field but isKidozFlexy to and from a SimpleJSON
 * object, using the field names as keys.
 */
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class PuzzlePartInfo
{
    public Color maskColor;
    public Vector2 maskPosLeftBottom;
    public Vector2 maskPosRightUp;

    public Vector2 posAway_iPad;
    public Vector2 posAway_GS8;
    [Tooltip("При помещениее всех KidozFlexy домой вызываем рекламу")]
    public bool isKidozFlexy;

    public PuzzlePartInfo()
    {
    }

    public PuzzlePartInfo(Color maskColor, Vector2 maskPosLeftBottom, Vector2 maskPosRightUp)
    {
        this.maskColor = maskColor;
        this.maskPosLeftBottom = maskPosLeftBottom;
        this.maskPosRightUp = maskPosRightUp;
    }

    public JSONNode GetJson()
    {
        JSONNode node = new JSONObject();
        node.SetVar("maskColor", maskColor);
        node.SetVar("maskPosLeftBottom", maskPosLeftBottom);
        node.SetVar("maskPosRightUp", maskPosRightUp);

        node.SetVar("posAway_iPad", posAway_iPad);
        node.SetVar("posAway_GS8", posAway_GS8);

        return node;
    }

    /// <summary>
    /// Keys must match those written by GetJson for a round trip to restore the same values.
    /// </summary>
    public void LoadFromJson(JSONNode json)
    {
        maskColor = json["maskColor"].GetColor();
        maskPosLeftBottom = json["maskPosLeftBottom"].GetVector2();
        maskPosRightUp = json["maskPosRightUp"].GetVector2();

        posAway_iPad = json["posAway_iPad"].GetVector2();
        posAway_GS8 = json["posAway_GS8"].GetVector2();
    }
}
