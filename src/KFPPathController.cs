/*
 * Switches a set of coloured path blocks between a solid "on" state and a passable "off" state,
 * recolours a group of 2D lights to match, and draws a lost-chicken counter out of digit sprites.
 * Start gathers the blocks by tag, loads ten digit prefabs, measures one digit's width and starts
 * a redraw every five seconds. BlocksColliderRemove turns every block off and whitens the lights,
 * while BlocksColliderRestore turns disabled blocks back on and then asks the spawn point
 * controller to spawn. The counter reads the public lostChickensCounter field, so a change appears
 * at the next redraw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class KFPPathController : MonoBehaviour
{
    public string path = "";
    public Light2D red_light;
    public Light2D blue_light;

    /// <summary>
    /// Holds the inspector-assigned blocks. Start appends every object tagged blue_path or
    /// red_path, so a block that is both assigned and tagged appears twice. The toggles skip the
    /// second copy because its sprite name or collider state no longer matches.
    /// </summary>
    public GameObject[] blocks;
    /// <summary>
    /// These lights are all recoloured together by SetLightColor.
    /// </summary>
    public Light2D[] lights;

    /// <summary>
    /// The switch statements match on the current sprite's name, so each asset must be named
    /// exactly like its field for the swap to happen.
    /// </summary>
    public Sprite small_blue_bar_on;
    public Sprite small_blue_bar_off;
    public Sprite middle_blue_bar_on;
    public Sprite middle_blue_bar_off;
    public Sprite long_blue_bar_on;
    public Sprite long_blue_bar_off;

    public Sprite small_red_bar_on;
    public Sprite small_red_bar_off;
    public Sprite middle_red_bar_on;
    public Sprite middle_red_bar_off;
    public Sprite long_red_bar_on;
    public Sprite long_red_bar_off;

    /// <summary>
    /// This value becomes digits in UpdateLostChickenCounter. A negative value would look up "-" in
    /// numbers, which has no such key, and throw.
    /// </summary>
    public int lostChickensCounter = 0;
    /// <summary>
    /// This is the parent and centre anchor for the counter's digit objects.
    /// </summary>
    public GameObject lostChickenCounterPoint;

    /// <summary>
    /// Found in Start on the object named ChickenSpawns, and Spawn is called on it after blocks are
    /// restored.
    /// </summary>
    private ChickenSpawnPointController chspc;

    // counter numbers
    private Dictionary<string, GameObject> numbers;
    /// <summary>
    /// Holds the digit objects currently shown, which are destroyed and rebuilt on each counter
    /// redraw.
    /// </summary>
    private List<GameObject> createdNumbers;
    /// <summary>
    /// This is the width of one digit, read from the "0" prefab's collider, and used as the spacing
    /// between digits.
    /// </summary>
    private float offset;

    /// <summary>
    /// This is the interval between counter redraws, passed to InvokeRepeating.
    /// </summary>
    private float repeatingTime = 5.0f;

    void Start()
    {
        // FindGameObjectsWithTag returns only active objects, so blocks that are inactive at Start
        // are never toggled.
        GameObject[] blue_blocks = GameObject.FindGameObjectsWithTag("blue_path");
        GameObject[] red_blocks = GameObject.FindGameObjectsWithTag("red_path");

        chspc = GameObject.Find("ChickenSpawns").GetComponent<ChickenSpawnPointController>();

        blocks = blocks.Concat(blue_blocks.Concat(red_blocks)).ToArray();

        // counter numbers
        numbers = new Dictionary<string, GameObject>();
        createdNumbers = new List<GameObject>();

        // init dict
        InitNumbers();

        // The method is called by name, so renaming UpdateLostChickenCounter silently stops the
        // redraw.
        InvokeRepeating("UpdateLostChickenCounter", 0.0f, repeatingTime);
        offset = InitOffset();
    }

    /// <summary>
    /// Disables every block's collider and swaps an "on" sprite for its "off" twin. A sprite with
    /// any other name is left unchanged, but its collider is still disabled. Ends by turning all
    /// lights white.
    /// </summary>
    public void BlocksColliderRemove()
    {
        foreach (GameObject block in blocks)
        {
            block.GetComponent<Collider2D>().enabled = false;

            switch (block.GetComponent<SpriteRenderer>().sprite.name)
            {
                case "small_blue_bar_on":
                    block.GetComponent<SpriteRenderer>().sprite = small_blue_bar_off;
                    break;
                case "middle_blue_bar_on":
                    block.GetComponent<SpriteRenderer>().sprite = middle_blue_bar_off;
                    break;
                case "long_blue_bar_on":
                    block.GetComponent<SpriteRenderer>().sprite = long_blue_bar_off;
                    break;
                case "small_red_bar_on":
                    block.GetComponent<SpriteRenderer>().sprite = small_red_bar_off;
                    break;
                case "middle_red_bar_on":
                    block.GetComponent<SpriteRenderer>().sprite = middle_red_bar_off;
                    break;
                case "long_red_bar_on":
                    block.GetComponent<SpriteRenderer>().sprite = long_red_bar_off;
                    break;
            }
        }

        SetLightColor("white");
    }

    /// <summary>
    /// Only blocks whose collider is disabled are touched. Lights are not recoloured here, and
    /// Spawn is called once after the loop.
    /// </summary>
    public void BlocksColliderRestore()
    {
        foreach (GameObject block in blocks)
        {
            if (block.GetComponent<Collider2D>().enabled)
                continue;

            block.GetComponent<Collider2D>().enabled = true;

            switch (block.GetComponent<SpriteRenderer>().sprite.name)
            {
                case "small_blue_bar_off":
                    block.GetComponent<SpriteRenderer>().sprite = small_blue_bar_on;
                    break;
                case "middle_blue_bar_off":
                    block.GetComponent<SpriteRenderer>().sprite = middle_blue_bar_on;
                    break;
                case "long_blue_bar_off":
                    block.GetComponent<SpriteRenderer>().sprite = long_blue_bar_on;
                    break;
                case "small_red_bar_off":
                    block.GetComponent<SpriteRenderer>().sprite = small_red_bar_on;
                    break;
                case "middle_red_bar_off":
                    block.GetComponent<SpriteRenderer>().sprite = middle_red_bar_on;
                    break;
                case "long_red_bar_off":
                    block.GetComponent<SpriteRenderer>().sprite = long_red_bar_on;
                    break;
            }
        }

        chspc.Spawn();
    }

    /// <summary>
    /// Maps a tag to white or to the current colour of the blue or red reference light. Any other
    /// tag leaves the initial white.
    /// </summary>
    public void SetLightColor( string tag )
    {
        Color new_color = Color.white;
        switch (tag)
        {
            case "white":
                new_color = Color.white;
                break;
            case "blue_path":
                new_color = blue_light.color;
                break;
            case "red_path":
                new_color = red_light.color;
                break;
        }

        foreach (Light2D l in lights)
            l.color = new_color;
    }

    /// <summary>
    /// Loads prefabs named 0 to 9 from Resources/prefabs/numbers and keys them by the digit string,
    /// so a character of the counter can index them directly. A missing asset is stored as null.
    /// </summary>
    private void InitNumbers()
    {
        for (int i = 0; i < 10; ++i)
        {
            GameObject numberPrefab = Resources.Load<GameObject>("prefabs/numbers/" + i);
            numbers[i.ToString()] = numberPrefab;
        }
    }

    /// <summary>
    /// Creates a temporary "0" under the anchor just to read its collider width, then destroys it.
    /// Every digit is later spaced by this width.
    /// </summary>
    private float InitOffset()
    {
        GameObject number = Instantiate(numbers["0"], lostChickenCounterPoint.transform.position, Quaternion.identity, lostChickenCounterPoint.transform);
        float x = number.GetComponent<Collider2D>().bounds.size.x;
        Destroy(number);
        return x;
    }
    /// <summary>
    /// Replaces the displayed digits with fresh instances spelling the current count, centred on
    /// the anchor.
    /// </summary>
    private void UpdateLostChickenCounter()
    {
        foreach (GameObject num in createdNumbers)
        {
            Destroy(num);
        }
        createdNumbers.Clear();

        string counter = lostChickensCounter.ToString();
        int cntlen = counter.Length;

        Vector3 startPoint = lostChickenCounterPoint.transform.position;
        // Shifts the first digit left so the row is centred. With 3 digits and offset 0.5, x moves
        // by 3*0.5/2 - 0.5/2 = 0.5, placing the digits at -0.5, 0 and +0.5 from the anchor. A
        // single digit sits on the anchor.
        if (cntlen > 1)
            startPoint.x -= (cntlen * offset / 2) - offset / 2;

        for (int i = 0; i < cntlen; ++i)
        {
            // counter[i] is a char, and ToString turns it into a string key that matches the
            // numbers dictionary.
            GameObject number = Instantiate(numbers[counter[i].ToString()], startPoint, Quaternion.identity, lostChickenCounterPoint.transform);
            createdNumbers.Add(number);

            startPoint.x += offset;
        }
    }
}
