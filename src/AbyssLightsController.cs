/*
 * Alternates two groups of 2D lights once a second, showing only the red group on one tick and
 * only the blue group on the next, by switching their GameObjects on and off.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class AbyssLightsController : MonoBehaviour
{
    public Light2D[] red_lights, blue_lights;
    void Start()
    {
        InvokeRepeating("PlayLights", 0.0f, 1.0f);
    }

    private void PlayLights()
    {
        if (red_flag)
        {
            TurnOffLigths(blue_lights);
            TurnOnLigths(red_lights);
        }
        else
        {
            TurnOffLigths(red_lights);
            TurnOnLigths(blue_lights);
        }
        red_flag = !red_flag;
    }

    private void TurnOffLigths(Light2D[] lights)
    {
        foreach (var light in lights)
        {
            light.gameObject.SetActive(false);
        }
    }

    private void TurnOnLigths(Light2D[] lights)
    {
        foreach (var light in lights)
        {
            light.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Starts true, so the first tick at time zero shows red; PlayLights flips it after every tick.
    /// </summary>
    private bool red_flag = true;
}
