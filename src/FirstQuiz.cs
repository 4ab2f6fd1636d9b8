/*
 * Treats the puzzle as solved once every object in lights is active, then enables the OpenPath
 * component on each path block and turns itself off. While it is unsolved, leaving the background
 * area (reported by FirstQuizBG.onExit) switches all lights off again. A call repeating every 0.05
 * s eases the symbols light radius toward 2.3 units per active light.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class FirstQuiz : MonoBehaviour
{
    public GameObject[] lights;
    public GameObject[] pathBlocks;
    public bool isSolved = false;
    public GameObject quizBg;
    public Light2D symbols_light;
    private FirstQuizBG quizBgScript;
    private const float symbol_step = 2.3f;
    private float light_radius;
    private float lighting_of_path_step = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("lighting_of_path", 0f, 0.05f);
        quizBgScript = quizBg.GetComponent<FirstQuizBG>();
    }

    void FixedUpdate()
    {
        if (quizBgScript.onExit) 
        {
            turnOffAll();
        }
        if (!isSolved)
        {
            bool flag = true;
            // Recomputed each step, so three active lights give a target radius of 6.9.
            light_radius = 0;
            foreach(GameObject light in lights) {
                if (!light.activeSelf) {
                    flag = false;
                } else {
                    light_radius += symbol_step;
                }
            }
            if (flag)
            {
                isSolved = true;
                openingPath();
                // Disabling the component stops FixedUpdate, but the repeating radius call keeps
                // running.
                enabled = false;
            }
        }
    }

    void turnOffAll()
    {
        if (!isSolved)
        {
            foreach(GameObject light in lights)
            {
                light.SetActive(false);
            }
        }
    }

    void openingPath() {
        foreach(GameObject block in pathBlocks)
        {
            block.GetComponent<OpenPath>().enabled = true;
        }
    }

    void lighting_of_path() {

        // Both radii are rounded to two places so that sums of 0.1 steps can compare equal to the
        // target and the light settles.
        double a = System.Math.Round(symbols_light.pointLightInnerRadius,2);
        double b = System.Math.Round(light_radius,2);

        if (a < b) {
            symbols_light.pointLightInnerRadius += lighting_of_path_step;
            symbols_light.pointLightOuterRadius += lighting_of_path_step;
        } else if (a > b) {
            symbols_light.pointLightInnerRadius -= lighting_of_path_step;
            symbols_light.pointLightOuterRadius -= lighting_of_path_step;
        }
    }
}
