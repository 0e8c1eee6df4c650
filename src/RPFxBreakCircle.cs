/*
 * Tints the circle at start with one of five fixed colours. Random.Range with int bounds excludes
 * 5, so indices 0 to 4 are all reachable.
 */
using UnityEngine;

public class RPFxBreakCircle : MonoBehaviour
{
    public UISprite Circle;

    private Color color;
    private string[] HexCode = new string[5] { "#FF6E40", "#6740FF", "#0B871D", "#8E8800", "#D22B7F" };

    void Start()
    {
        ColorUtility.TryParseHtmlString(HexCode[Random.Range(0, 5)], out color);
        Circle.color = color;
    }
}
