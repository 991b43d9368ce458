using UnityEngine;

/// <summary>
/// Shakes its object around its resting place with smooth noise while it is enabled.
/// </summary>
public class PerlinShake : MonoBehaviour
{
    public float magnitude = 0.05f;
    public float speed = 2f;

    private Vector3 restPosition;
    private float time;

    private void OnEnable()
    {
        restPosition = transform.localPosition;
    }

    private void Update()
    {
        time += Time.deltaTime * speed;
        transform.localPosition = restPosition + new Vector3(Noise(time), Noise(time + 31.7f), 0f) * magnitude;
    }

    private void OnDisable()
    {
        transform.localPosition = restPosition;
    }

    /// <summary>
    /// Smooth noise in -1..1: random heights at whole numbers, eased between.
    /// </summary>
    private static float Noise(float x)
    {
        int i = (int)System.Math.Floor(x);
        float f = x - i, s = f * f * (3f - 2f * f);
        return Mathf.Lerp(Height(i), Height(i + 1), s);
    }

    private static float Height(int i)
    {
        uint h = (uint)i * 2654435761u;
        h ^= h >> 15;
        return (h & 0xFFFF) / 32767.5f - 1f;
    }
}
