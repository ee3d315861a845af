/*
 * Maps each ResourceColor to a Unity Color through an extension method, called as
 * colorType.GetColor(). White and Gray use built-in constants, while the other members parse hex
 * strings with ColorUtility. The enum values are spaced by ten, but only the member identity
 * matters here.
 */
using UnityEngine;

public enum ResourceColor
{
    White = 0,
    Red = 10,
    Green = 20,
    Blue = 30,
    Magenta = 40,
    Cyan = 50,
    Yellow = 60,
    Gray = 70
}

public static class ResourceColorUtils
{
    public static Color GetColor(this ResourceColor colorType)
    {
        Color result = Color.white;
        switch (colorType)
        {
            // Sharing White's branch means an integer cast to ResourceColor that matches no member
            // yields white.
            default:
            case ResourceColor.White:
                result = Color.white;
                break;
            case ResourceColor.Red:
                ColorUtility.TryParseHtmlString("#de5285", out result);
                break;
            case ResourceColor.Green:
                ColorUtility.TryParseHtmlString("#87E989", out result);
                break;
            case ResourceColor.Blue:
                ColorUtility.TryParseHtmlString("#2661E0", out result);
                break;
            case ResourceColor.Magenta:
                ColorUtility.TryParseHtmlString("#FAA5FF", out result);
                break;
            case ResourceColor.Cyan:
                ColorUtility.TryParseHtmlString("#78C9FF", out result);
                break;
            case ResourceColor.Yellow:
                ColorUtility.TryParseHtmlString("#c3b091", out result);
                break;
            case ResourceColor.Gray:
                result = Color.gray;
                break;
        }
        return result;
    }
}
