/*
 * Reads the explosion timer's remaining time each frame. When that time reaches zero, the machine
 * explodes once: it hides the lid, raises onExplode and sets the particles to fixed burst values,
 * and later frames do nothing. Until then, every ten seconds it tunes particle emission and speed
 * by whether the time fell or rose.
 */
using UnityEngine;

public class FluffMachine : MonoBehaviour
{

    public ParticleSystem FluffSystem;
    public CountDownTimer ExplosionTimer;
    public SpriteRenderer LidRenderer;
    public float particleEmissionRateAdjustment = 4f;
    public float particleSpeedAdjustment = .5f;
    float speedTimer = 0;
    float lastCheckedTimeLeft = 0;
    /// <summary>
    /// Keeps the explode event to a single firing, since the timer stays at zero or below
    /// afterwards.
    /// </summary>
    bool alreadyExploded =false;

    public delegate void OnExplode();
    public event OnExplode onExplode;

    // Start is called before the first frame update
    void Start()
    {
        // Baseline for the first ten-second comparison.
        lastCheckedTimeLeft = ExplosionTimer.TimerDuration; 
    }

    public void HideLid()
    {
        if(LidRenderer != null)
        {
            LidRenderer.enabled = false;
        }
    }

    
    // Update is called once per frame
    void Update()
    {
        speedTimer += Time.deltaTime;

        var timeRemaining = ExplosionTimer.TimerDuration;

        if (timeRemaining <= 0)
        {
            if (!alreadyExploded)
            {
                alreadyExploded = true;
                HideLid();
                onExplode?.Invoke();

                var particleMain = FluffSystem.main;
                var startSpeed = particleMain.startSpeed;
                startSpeed.constant = 5;
                particleMain.startSpeed = startSpeed;
                var startLifetime = particleMain.startLifetime;
                startLifetime.constant = 3;
                particleMain.startLifetime = startLifetime;
                var startSize = particleMain.startSize;
                startSize.constantMin = 2;
                startSize.constantMax = 5;
                particleMain.startSize = startSize;

                var particleEmission = FluffSystem.emission;
                var rateOverTime = particleEmission.rateOverTime;
                rateOverTime.constant = 20;
                particleEmission.rateOverTime = rateOverTime;
            }
            return;
        }

        // Every 10 s, particles step up if time fell since the previous check. Otherwise, when
        // bonus time made up for it, they step down.
        if (speedTimer > 10)
        {
            // Subtracting instead of zeroing keeps the overshoot; e.g. 10.02 leaves 0.02 toward
            // the next check.
            speedTimer -= 10;

            var emission = FluffSystem.emission;
            var rate = emission.rateOverTime;
            var main = FluffSystem.main;
            var speed = main.startSpeed;

            if (timeRemaining < lastCheckedTimeLeft)
            {
                // The bounds are checked before each step, so a value can pass them by one step;
                // e.g. a rate of 18 with a step of 4 becomes 22 and then stops rising.
                if (rate.constant < 20)
                {
                    rate.constant += particleEmissionRateAdjustment;
                    emission.rateOverTime = rate;
                }
                if (speed.constant < 5)
                {
                    speed.constant += particleSpeedAdjustment;
                    main.startSpeed = speed;
                }
            }
            else
            {
                // An unchanged remaining time also takes this branch.
                if (rate.constant > 5)
                {
                    rate.constant -= particleEmissionRateAdjustment;
                    emission.rateOverTime = rate;
                }
                if (speed.constant > 0.5f)
                {
                    speed.constant -= particleSpeedAdjustment;
                    main.startSpeed = speed;
                }

            }
            lastCheckedTimeLeft = timeRemaining;
        }
    }
}
