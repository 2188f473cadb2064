/*
 * Eases Time.timeScale down to a slow-motion value and back to 1, stepping it in FixedUpdate while
 * a countdown times the slow phase. StartSlowMotion and StopSlowMotion only set the countdown and
 * status. FixedUpdate moves the scale, and it starts speeding up once the countdown's Update
 * returns true. Awake captures the physics step before any scaling, and Start must run before the
 * public methods are called.
 */
using UnityEngine;

public class SlowMotion : SingletonMonoBehaviour<SlowMotion>
{
    float defaultFixedDeltaTime;

    Countdown slowDownCountdown;

    Status status;

    [SerializeField]
    float slowMotionTimeScale = 0.1f;

    [SerializeField]
    float speedSlowDown = 10.0f;

    [SerializeField]
    float speedSpeedUp = 10.0f;

    [SerializeField]
    bool adjustFixedTimeStep = true;

    [SerializeField]
    float lowestPossibleFixedTimeStep = 0.001f;

    enum Status
    {
        SlowingDown,
        SpeedingUp,
        TargetReached
    }

    // Use this for initialization
    void Awake()
    {
        status = Status.TargetReached;

        defaultFixedDeltaTime = Time.fixedDeltaTime;
    }

    void Start()
    {
        slowDownCountdown = new Countdown(0);
    }

    void FixedUpdate()
    {
        if (status == Status.SlowingDown)
            MoveTimeScaleTowardsTarget(slowMotionTimeScale, speedSlowDown, UnityHelper.RealDeltaTime);
        else if (status == Status.SpeedingUp)
            MoveTimeScaleTowardsTarget(1, speedSpeedUp, UnityHelper.RealDeltaTime);

        if (!slowDownCountdown.ReachedZero && slowDownCountdown.Update())
            status = Status.SpeedingUp;
    }

    void MoveTimeScaleTowardsTarget(float target, float speed, float realTimeDelta)
    {
        // A speed of zero jumps straight to the target. Otherwise, at speed 10 and a delta of
        // 0.02, each step moves 0.2, so 1 reaches 0.1 in five steps.
        float value = speed == 0 ? target : Mathf.MoveTowards(Time.timeScale, target, speed * realTimeDelta);
        SetTimeScale(value);

        if (Time.timeScale == target)
            status = Status.TargetReached;
    }

    public void StartSlowMotion(float duration)
    {
        // A request shorter than the time still left is ignored, so the longest pending slow
        // motion wins.
        if (slowDownCountdown.TimeLeft > duration)
            return;
        slowDownCountdown.Reset(duration);
        status = Status.SlowingDown;
    }

    public void StopSlowMotion()
    {
        if (Time.timeScale == 1)
            return;
        slowDownCountdown.Reset(0);
        status = Status.SpeedingUp;
    }

    public void SetTimeScale(float value)
    {
        Time.timeScale = value;
        if (adjustFixedTimeStep)
            Time.fixedDeltaTime = Mathf.Max(defaultFixedDeltaTime * Time.timeScale, lowestPossibleFixedTimeStep);
    }
}
