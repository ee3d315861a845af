using UnityEngine;

public class GiantBear : MonoBehaviour
{
    public float RateOfGrowth { get; set; } = 100; //lbs/s
    float MaxBearStuffingValue;
    float CurrentBearStuffingValue;
    float currentRateOfGrowth;

    // Start is called before the first frame update
    void Start()
    {
        currentRateOfGrowth = RateOfGrowth;
    }

    // Update is called once per frame
    void Update()
    {
        // The rate grows linearly. After t seconds it is RateOfGrowth × (1 + t), so 100 becomes
        // 600 after 5 s.
        currentRateOfGrowth += RateOfGrowth * Time.deltaTime;
    }
}
