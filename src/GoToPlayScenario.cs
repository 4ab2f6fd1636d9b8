/*
 * Builds a fixed script of 42 timed character actions. Each action is named by its kind (jump,
 * wait, turn, run) plus a per-kind counter. Every step holds a "time" value, and jump steps add a
 * "jumpPower". Each call produces a new dictionary, so a caller may edit it without affecting
 * later calls.
 */
using System.Collections.Generic;

public class GoToPlayScenario
{

    /// <summary>
    /// Takes no arguments and sets nothing, and the class keeps no state between calls.
    /// </summary>
    public GoToPlayScenario()
    {
    }

    /// <summary>
    /// Steps are keyed by name, so the counters give each kind its own sequence: jump_0 to jump_12,
    /// wait_0 to wait_13, turn_0 to turn_9 and run_0 to run_4.
    /// </summary>
    public Dictionary<string, Dictionary<string, float>> GetScenario()
    {
        // Dictionary.Add throws ArgumentException on a repeated key, so a new step needs an unused
        // suffix rather than a reused name.
        Dictionary<string, Dictionary<string, float>> scenario = new Dictionary<string, Dictionary<string, float>>();
        // Every jump except the last, jump_12, is directly followed by a wait with the same
        // counter. Here jump_0 pairs a time of 2 and a power of 8 with a wait_0 of 2.
        scenario.Add("jump_0", new Dictionary<string, float>(){{"time", 2f}, {"jumpPower", 8f}});
        scenario.Add("wait_0", new Dictionary<string, float>(){{"time", 2f}});
        // Turn steps all share the short time of 0.1, against 0.5 to 3 for run steps.
        scenario.Add("turn_0", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("run_0", new Dictionary<string, float>(){{"time", 0.5f}});
        scenario.Add("jump_1", new Dictionary<string, float>(){{"time", 1.7f}, {"jumpPower", 7.2f}});
        scenario.Add("wait_1", new Dictionary<string, float>(){{"time", 1.9f}});
        scenario.Add("turn_1", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_2", new Dictionary<string, float>(){{"time", 1.8f}, {"jumpPower", 8f}});
        scenario.Add("wait_2", new Dictionary<string, float>(){{"time", 1.9f}});
        scenario.Add("turn_2", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_3", new Dictionary<string, float>(){{"time", 1.9f}, {"jumpPower", 8f}});
        scenario.Add("wait_3", new Dictionary<string, float>(){{"time", 1.9f}});
        scenario.Add("run_1", new Dictionary<string, float>(){{"time", 0.6f}});
        // jumpPower ranges from 5.2 here, the lowest, up to 8 for the highest jumps.
        scenario.Add("jump_4", new Dictionary<string, float>(){{"time", 1.3f}, {"jumpPower", 5.2f}});
        scenario.Add("wait_4", new Dictionary<string, float>(){{"time", 0.8f}});
        scenario.Add("turn_3", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_5", new Dictionary<string, float>(){{"time", 1.7f}, {"jumpPower", 6.9f}});
        scenario.Add("wait_5", new Dictionary<string, float>(){{"time", 1.7f}});
        scenario.Add("jump_6", new Dictionary<string, float>(){{"time", 1.5f}, {"jumpPower", 6.3f}});
        scenario.Add("wait_6", new Dictionary<string, float>(){{"time", 1.5f}});
        scenario.Add("turn_4", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_7", new Dictionary<string, float>(){{"time", 1.7f}, {"jumpPower", 7.3f}});
        scenario.Add("wait_7", new Dictionary<string, float>(){{"time", 1.7f}});
        scenario.Add("turn_5", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_8", new Dictionary<string, float>(){{"time", 1.7f}, {"jumpPower", 7.7f}});
        scenario.Add("wait_8", new Dictionary<string, float>(){{"time", 1.7f}});
        scenario.Add("turn_6", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_9", new Dictionary<string, float>(){{"time", 1.8f}, {"jumpPower", 8f}});
        scenario.Add("wait_9", new Dictionary<string, float>(){{"time", 1.7f}});
        scenario.Add("run_2", new Dictionary<string, float>(){{"time", 0.5f}});
        scenario.Add("turn_7", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_10", new Dictionary<string, float>(){{"time", 1.8f}, {"jumpPower", 8f}});
        scenario.Add("wait_10", new Dictionary<string, float>(){{"time", 1.7f}});
        scenario.Add("turn_8", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("jump_11", new Dictionary<string, float>(){{"time", 1.1f}, {"jumpPower", 6.1f}});
        scenario.Add("wait_11", new Dictionary<string, float>(){{"time", 1.5f}});
        scenario.Add("run_3", new Dictionary<string, float>(){{"time", 1f}});
        // wait_12 and wait_13, both 5.5 with only a 0.1 turn between them, are the longest waits
        // in the script.
        scenario.Add("wait_12", new Dictionary<string, float>(){{"time", 5.5f}});
        scenario.Add("turn_9", new Dictionary<string, float>(){{"time", 0.1f}});
        scenario.Add("wait_13", new Dictionary<string, float>(){{"time", 5.5f}});
        scenario.Add("run_4", new Dictionary<string, float>(){{"time", 3f}});        
        // The script ends on a jump with no wait after it.
        scenario.Add("jump_12", new Dictionary<string, float>(){{"time", 1.3f}, {"jumpPower", 5.5f}});
        return scenario;
        

    }
}
