/*
 * Each frame maps the scene's AssemblyStation bearSpeed onto a rotation of the gauge needle.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedGaugeUI : MonoBehaviour
{
    public Image needle;
    public float minAngle = 35f;
    public float maxAngle = -35f;

    public float minSpeed = 0.4f;
    public float maxSpeed = 1.0f;

    AssemblyStation miaStation;

    void Start()
    {
        miaStation = FindObjectOfType<AssemblyStation>();
    }

    void Update()
    {
        if (miaStation != null)
        {
            // A speed of 0.7 gives t = 0.5 and an angle of 0; Lerp clamps t, so speeds outside the
            // range pin the needle at 35 or -35 degrees.
            float t = (miaStation.bearSpeed - minSpeed) / (maxSpeed - minSpeed);
            float angle = Mathf.Lerp(minAngle, maxAngle, t);
            needle.rectTransform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
    }
}
