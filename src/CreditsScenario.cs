/*
 * Supplies the end-of-game credits as an ordered array of 18 cards. Each card is a dictionary
 * holding a title string, a body string and a delay float under the same three keys. The roll runs
 * from a blank opening pause through a congratulation card, asset-pack acknowledgements, team
 * roles and a closing thank-you, with blank pause cards between sections. Values are stored as
 * object, so whoever reads a card must cast them back.
 */
using System.Collections.Generic;

/// <summary>
/// Holds no state, and its only member is static, so callers need no instance.
/// </summary>
public class CreditsScenario: System.Object
{
    /// <summary>
    /// Array order is display order. If each card stays for its delay, the roll lasts 67 seconds:
    /// 4+4+2, then eight asset cards at 4 (32), then 2, four role cards at 4 (16), 2 and a final 5.
    /// </summary>
    public static Dictionary<string, object>[] GetScenario()  
    { 
        // A card is read by these exact key strings, and a lookup with any other key finds
        // nothing.
        const string TITLE = "title";
        // Body text may span several lines joined with \n, one credited item per line.
        const string BODY = "body";
        // Delays are float literals such as 4f. A plain 4 would box an int, and an unboxing cast
        // to float would then throw InvalidCastException.
        const string DELAY = "delay";
        // Cards with empty title and body act as timed pauses, e.g. the leading blank holds the
        // screen for 4 seconds before the first text appears.
        // A new array is built on every call, so callers can change entries without touching later
        // calls.
        return new Dictionary<string, object>[]{
            // {title, body, delay}
            new Dictionary<string, object>{{TITLE,""},{BODY,""},{DELAY,4f}}, //0

            new Dictionary<string, object>{{TITLE,"Congratulations!"},{BODY,"You beat the game!"},{DELAY,4f}}, //1

            new Dictionary<string, object>{{TITLE,""},{BODY,""},{DELAY,2f}}, //2
            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"stonecrafter - stone-ruins\n" 
                                                                  + "rivertiles - waterfall-sprite"},{DELAY,4f}}, //3

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"templeartist - temple-platformer-tileset-16x16freemod-by-templeartist"},{DELAY,4f}}, //4

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"buttonmaker - pixel-buttons-and-font\n" 
                                                                  + "cavepainter - dk-essencials-cave-tiles"},{DELAY,4f}}, //5

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"roadsketcher - rocky-roads\n" +
                                                                  "labdesigner - land-of-pixels-laboratory-tileset-pixel-art"},{DELAY,4f}}, //6

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"foodpixeler - pixelfood\n" +
                                                                  "deepcaver - pixel-art-cave-background"},{DELAY,4f}}, //7

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"monsterforge - free-cthulu\n" +
                                                                  "starfieldworks - space-background-generator"},{DELAY,4f}}, //8

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"moonlighter - the-pale-moonlight\n" +
                                                                  "smokeartist - free-smoke-fx-pixel-2\n" +
                                                                  "fantasytiler - fantasy-pixelart-tileset"},{DELAY,4f}}, //9

            new Dictionary<string, object>{{TITLE,"Asset Packs"},{BODY,"sidescroller-art - environment-pack-01\n" +
                                                                  "sidescroller-art - pack-character-pixel-art-04\n" +
                                                                  "sidescroller-art - pixel-art-side-scroller-6"},{DELAY,4f}}, //10

            new Dictionary<string, object>{{TITLE,""},{BODY,""},{DELAY,2f}}, //11
            new Dictionary<string, object>{{TITLE,"Programmer"},{BODY,"Jordan Vale"},{DELAY,4f}}, //12
            new Dictionary<string, object>{{TITLE,"Main character designer"},{BODY,"Mira Tallis"},{DELAY,4f}}, //13
            new Dictionary<string, object>{{TITLE,"2D artists"},{BODY,"Orin Basque\nLena Harrow\n"},{DELAY,4f}}, //14
            new Dictionary<string, object>{{TITLE,"Music"},{BODY,"Tomas Reed"},{DELAY,4f}}, //15

            new Dictionary<string, object>{{TITLE,""},{BODY,""},{DELAY,2f}}, //16
            new Dictionary<string, object>{{TITLE,"Thanks for playing!"},{BODY,""},{DELAY,5f}}, //17
            
        };
    }
}
