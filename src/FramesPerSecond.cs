// ========================================================
// FramesPerSecond displays the average frames per second
// ========================================================
using UnityEngine;

public class FramesPerSecond : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, because Update writes to it without a check.
    /// </summary>
    public UILabel label;
    public float updateInterval = 0.5f;

    private float accum   = 0; // FPS accumulated over the interval
    private int   frames  = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        // Interval ended - update GUI text and start new interval
        timeleft -= Time.deltaTime;
        // Time.deltaTime is scaled, so multiplying by timeScale gives the real rate. Example:
        // timeScale 0.5 at 60 real fps gives deltaTime 1/120, and 0.5 × 120 = 60.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        // The interval runs on scaled time, so slow motion lengthens it in real seconds.
        if (timeleft <= 0.0)
        {
			// Shows the mean of the per-frame rates, not frames divided by elapsed time.
			label.text = (accum / frames).ToString("f2");
			timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
