/*
 * Fades a light out: after Delay seconds it lowers the intensity by Down per second and holds it
 * at zero. For example, intensity 2 with Delay 0.5 and Down 1 reaches 0 at 2.5 seconds.
 */
using UnityEngine;

public class csLightControl : MonoBehaviour {

    public Light _lihgt;

    public float Delay = 0.5f;

    public float Down = 1f;
    private float _time;
    // Update is called once per frame
    void Update () {

        _time += Time.deltaTime;

        if (_time > Delay)
        {
            if (_lihgt.intensity > 0)
            {
                _lihgt.intensity -= Time.deltaTime * Down;
            }

            if (_lihgt.intensity <= 0)
            {
                _lihgt.intensity = 0;
            }
        }
    }
}
