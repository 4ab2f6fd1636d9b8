/*
 * Makes a rift light pulse and throw off rings of smoke lights. Two coroutines ramp the light's
 * intensity up or down by a random step every 0.15 s, and FixedUpdate swaps between them at the
 * max and min bounds. Once intensity passes trigger_float, the Smoke coroutine switches on two
 * prebuilt rings of light parts one second apart. Each ring cycles through the smoke cookie
 * sprites while LightPartMoving pushes active parts outward. When intensity drops back below
 * trigger_float, the parts are hidden and returned to their starting circle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class AbyssRiftLightController : MonoBehaviour
{
    public Light2D Light;

    public Light2D light_part;

    public Sprite[] smoke;

    /// <summary>
    /// Two rings of max_parts copies each, built once in Start; each ring is switched on and
    /// animated as a unit.
    /// </summary>
    private Light2D[][] light_parts;
    private float light_part_speed = 3.0f;
    private float max = 4.5f;
    private float min = 1.0f;
    private float delay = 0.15f;
    private float light_speed;
    private float intensity;
    private float trigger_float;
    private bool trigger_flag;
    private float smoke_delay = 0.3f;
    private float min_light_speed = 0.06f, max_light_speed = 0.19f;
    private float smoke_coroutine_delay = 1.0f;
    private int max_parts = 5;

    void Start()
    {
        // Picked once, so every step of both ramps uses the same amount in 0.06..0.19.
        light_speed = Random.Range(min_light_speed, max_light_speed);
        // 4.5 / 1.5 = 3.0, the intensity at which smoke starts and stops.
        trigger_float = max / 1.5f;
        trigger_flag = false;
        intensity = Light.intensity;
        light_parts = InitLigthParts();
        DisableLightParts();
        StartCoroutine("IncreaseLight");
        InvokeRepeating("LightPartMoving", 0.0f, 0.15f);
    }

    private void FixedUpdate()
    {
        if (intensity > max)
        {
            StopCoroutine("IncreaseLight");
            StartCoroutine("DecreaseLight");
        }
        else if (intensity < min)
        {
            StopCoroutine("DecreaseLight");
            StartCoroutine("IncreaseLight");
        }
        // Smoke sets trigger_flag to true before its first yield, so this starts it only once per
        // crossing above 3.0.
        if (!trigger_flag && intensity > trigger_float)
        {
            StartCoroutine("Smoke");
        }
        else if (trigger_flag && intensity < trigger_float)
        {
            trigger_flag = false;
            StopCoroutine("Smoke");
            DisableLightParts();
            Invoke("ResetLightParts", 0.0f);
        }
    }

    System.Collections.IEnumerator IncreaseLight()
    {
        while (true)
        {
            intensity += light_speed;
            Light.intensity = intensity;
            yield return new WaitForSeconds(delay);
        }
    }

    System.Collections.IEnumerator DecreaseLight()
    {
        while (true)
        {
            intensity -= light_speed;
            Light.intensity = intensity;
            yield return new WaitForSeconds(delay);
        }
    }

    void LightPartMoving()
    {
        for (int j = 0; j < light_parts.Length; j++)
        {
            for (int i = 0; i < light_parts[j].Length; i++)
            {
                // Parts in a ring are switched on and off together, so the first inactive one
                // means the rest of that ring is idle.
                if (!light_parts[j][i].gameObject.activeSelf) break;
                // Translate works in local space, and each part is rotated so that its up axis
                // points away from the centre, so this moves it outward along its spoke.
                light_parts[j][i].transform.Translate(Vector2.up * Time.deltaTime * light_part_speed);
            }
        }
    }

    System.Collections.IEnumerator SmokeAnimation(Light2D[] parts)
    {
        for (int i = 0; i < smoke.Length; i++)
        {
            for (int j = 0; j < parts.Length; j++)
            {
                parts[j].lightCookieSprite = smoke[i];
            }
            yield return new WaitForSeconds(smoke_delay);
        }
        // After the last sprite the ring is hidden, and LightPartMoving then skips it.
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].gameObject.SetActive(false);
        }
    }

    private Light2D[][] InitLigthParts()
    {
        int num_parts = 2;
        // 360 / 5 is integer division, giving 72 degrees between neighbouring parts.
        float angle_delay = 360 / max_parts;
        Light2D[][] _light_parts = new Light2D[num_parts][];
        light_part.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
        for (int j = 0; j < num_parts; j++)
        {
            _light_parts[j] = new Light2D[max_parts];
            for (int i = 0; i < max_parts; i++)
            {
                float current_angle = i * angle_delay;
                // Instantiate with a parent and no world-space flag treats this position as
                // relative to the parent, so each copy sits 0.5 from this object's centre,
                // matching the localPosition that ResetLightParts restores.
                light_part.transform.position = getPosition(current_angle);
                // Rotating by minus the angle turns the part's up axis to point along its spoke,
                // e.g. 72 degrees clockwise from straight up.
                light_part.transform.rotation = Quaternion.Euler(0.0f, 0.0f, -current_angle);
                _light_parts[j][i] = Instantiate(light_part, this.transform);
            }
        }
        return _light_parts;
    }

    System.Collections.IEnumerator Smoke()
    {
        trigger_flag = true;
        for (int i = 0; i < light_parts.Length; i++)
        {
            for (int j = 0; j < light_parts[i].Length; j++)
            {
                light_parts[i][j].gameObject.SetActive(true);
            }
            StartCoroutine("SmokeAnimation", light_parts[i]);
            yield return new WaitForSeconds(smoke_coroutine_delay); // wait for loop lights wave
        }
    }

    private void DisableLightParts()
    {
        for (int j = 0; j < light_parts.Length; j++)
        {
            for (int i = 0; i < light_parts[j].Length; i++)
            {
                if (!light_parts[j][i].gameObject.activeSelf) break;
                light_parts[j][i].gameObject.SetActive(false);
            }
        }
    }

    private void ResetLightParts()
    {
        float angle_delay = 360 / max_parts;
        for (int j = 0; j < light_parts.Length; j++)
        {
            for (int i = 0; i < light_parts[j].Length; i++)
            {
                float current_angle = i * angle_delay;
                light_parts[j][i].transform.localPosition = getPosition(current_angle);
            }
        }
    }

    /// <summary>
    /// Angle is in degrees clockwise from +y on a circle of radius 0.5: 0 gives (0, 0.5) and 90
    /// gives (0.5, 0).
    /// </summary>
    Vector3 getPosition(float current_agnle)
    {
        float angle = current_agnle * Mathf.PI / 180;
        float x = Mathf.Sin(angle) / 2f;
        float y = Mathf.Cos(angle) / 2f;
        return new Vector3(x, y, 0.0f);
    }

}
