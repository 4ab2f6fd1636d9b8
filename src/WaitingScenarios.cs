/*
 * Picks one of three waiting actions at random and pairs it with a random duration. The range is
 * 0.6 to 0.9 for run, and 1.3 to 2.0 for stay or turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaitingScenarios
{
    private string[] actions = { "run", "stay", "turn" };

    public WaitingScenarios()
    {

    }

    public KeyValuePair<string, float> GetScenario()
    {
        float timer = 0.0f;
        // The integer overload of Random.Range excludes the maximum, so the index is 0, 1 or 2,
        // each equally likely.
        var scenario = actions[UnityEngine.Random.Range(0, 3)];

        switch (scenario)
        {
            case "run":
                timer = UnityEngine.Random.Range(0.6f, 0.9f);
                break;
            case "stay":
                timer = UnityEngine.Random.Range(1.3f, 2.0f);
                break;
            case "turn":
                timer = UnityEngine.Random.Range(1.3f, 2.0f);
                break;
        }

        return new KeyValuePair<string, float>(scenario, timer);
    }

}
