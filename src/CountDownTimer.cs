/*
 * Counts TimerDuration down each frame, scaled by a multiplier, and shows the share left on a
 * slider, its fill tint and an m:ss label. Start captures InitialTime as the full value, and time
 * added later can push the share above 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CountDownTimer : MonoBehaviour
{
    public Slider slider;
    public Image sliderFill;
    public Gradient sliderTint;
    public float defaultTimerDuration = 20f;
    public float TimerDuration { get; set; } = 20;
    public float InitialTime { get; set; } = 20;
    private float countDownMultiplier = 1;

    public TMP_Text textToUpdate;

    public delegate void OnTimerComplete();
    public event OnTimerComplete onTimerComplete;

    private void Awake()
    {
        TimerDuration = defaultTimerDuration;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitialTime = TimerDuration;
    }

    // Update is called once per frame
    void Update()
    {
        if (TimerDuration > 0)
        {
            TimerDuration -= Time.deltaTime * countDownMultiplier;

            var timerProgress = 1f;
            if (InitialTime > 0f)
            {
                // E.g. 10 of 20 seconds left gives a progress of 0.5.
                timerProgress = (TimerDuration / InitialTime);
            }
            if (slider != null)
            {
                slider.value = timerProgress;
            }

            if (sliderTint != null)
            {
                var tint = sliderTint.Evaluate(timerProgress);
                if (sliderFill != null)
                {
                    sliderFill.color = tint;
                }
            }

            System.TimeSpan t = System.TimeSpan.FromSeconds(TimerDuration);

            // E.g. 75.4 seconds shows as 1:15.
            textToUpdate.text = string.Format("{0}:{1}", t.Minutes, t.Seconds.ToString("00"));


            // This fires on the frame the time first reaches zero or below, and the outer check
            // keeps it from firing again; StopTimer sets zero directly, so it never fires this.
            if (TimerDuration <= 0)
            {
                onTimerComplete?.Invoke();
            }
        }
    }

    public void StopTimer()
    {
        TimerDuration = 0;
    }

    public void AccelerateCountDown(float multiplier)
    {
        this.countDownMultiplier = multiplier;
    }
}
