using UnityEngine;
using System;

public class FPS : MonoBehaviour
{
    public static FPS fps_;

    // It calculates frames/second over each updateInterval,
    // so the display does not keep changing wildly.
    //
    // It is also fairly accurate at very low FPS counts (<10).
    // We do this not by simply counting frames per interval, but
    // by accumulating FPS for each frame. This way we end up with
    // correct overall FPS even if the interval renders something like
    // 5.5 frames.

    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    string _fps;

    private void Awake()
    {
    }

    private void Start()
    {
        timeleft = updateInterval;
    }

    void OnGUI()
    {
        GUI.Box(new Rect(0, 0, 100, 20), _fps ?? "");
    }


    void Update()
    {
        timeleft -= Time.deltaTime;
        // Time.timeScale / deltaTime is this frame's rate scaled by timeScale. At 0.02 s per frame
        // with timeScale 1, it adds 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            _fps = format;
            // The interval restarts at its full length, and any overshoot past zero is dropped.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
