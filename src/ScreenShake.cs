/*
 * Produces a random 2D offset and roll around Z that shrink over a set duration; its owner calls
 * Update each frame and reads CurrentOffset and CurrentRotation. StartShake resets the countdown
 * and picks a first random value, Update counts down and re-randomizes each frame, and once the
 * countdown reaches zero every getter reports the neutral value.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenShake
{
    [SerializeField]
    float duration;
    [SerializeField]
    float power;
    [SerializeField]
    EaseType powerEase;

    [SerializeField]
    float powerToAngleConversion = 10f; //Degrees

    float countdown;
    Vector3 currentOffset;
    Quaternion currentRotation;

    public float Power
    {
        get
        {
            return power;
        }

        set
        {
            power = value;
        }
    }

    public float Duration
    {
        get
        {
            return duration;
        }
    }

    public Vector3 CurrentOffset
    {
        get
        {
            return Active ? currentOffset : Vector3.zero;
        }

        private set
        {
            currentOffset = value;
        }
    }

    void Start()
    {

    }

    public void Update()
    {
        // Freezes the shake, including its countdown, while timeScale is 0.
        if (Time.timeScale == 0)
            return;

        if (countdown > 0)
        {
            countdown -= UnityHelper.RealDeltaTime;
            if (countdown <= 0)
            {
                countdown = 0;
                CurrentOffset = Vector3.zero;
            }
            else
            {
                UpdateOffset();
            }
        }
    }

    public void StartShake()
    {
        StartShake(duration);
    }

    /// <summary>
    /// Also overwrites duration, so a later parameterless StartShake repeats this length; a length
    /// of 0 or less leaves the shake inactive.
    /// </summary>
    public void StartShake(float newDuration)
    {
        duration = newDuration;
        countdown = newDuration;
        UpdateOffset();
    }

    void UpdateOffset()
    {
        var currentPower = CurrentPower;

        CurrentOffset = UnityEngine.Random.insideUnitCircle * currentPower;


        // The roll range scales with the eased power: power 0.5 with the default conversion of 10
        // allows up to 5 degrees either way.
        var angle = currentPower * powerToAngleConversion;
        CurrentRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-angle, angle));
    }

    public Quaternion CurrentRotation
    {
        get
        {
            return Active ? currentRotation : Quaternion.identity;
        }

        set
        {
            currentRotation = value;
        }
    }

    public bool HasPower
    {
        get
        {
            return power > 0;
        }
    }

    public float CurrentPower
    {
        get
        {
            return Active ? Ease.ChangeFloat(powerEase, PercentLeft, 0f, 1f, 1) * power : 0f;
        }
    }

    public float PercentLeft
    {
        get
        {
            // Falls from 1 when a shake starts toward 0 as the countdown runs out, and feeds the
            // easing of CurrentPower.
            return Active ? countdown / duration : 0f;
        }
    }

    public bool Active
    {
        get
        {
            return countdown > 0;
        }
    }
}
