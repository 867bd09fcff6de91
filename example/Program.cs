// The host's part, which Unity plays in the real game: it sets up what the project settings and the
// scenes would, then runs one frame for each line read from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs the two startup frames, then one frame per input line: "mouse x y" sets the mouse
    /// position, a single word that parses as a KeyCode presses that key, and any other words go to
    /// Command. End of input sends OnApplicationQuit.
    /// </summary>
    static void Main()
    {
        Start();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Coordinates parse with the invariant culture, so "mouse 200.5 150" needs a dot.
            // Enum.TryParse is case-sensitive and also accepts a bare number, so the word "2"
            // presses PageUp, the enum's third member.
            if (words.Length == 3 && words[0] == "mouse")
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
            else if (words.Length == 1 && Enum.TryParse(words[0], out KeyCode key))
                Input.PressKey(key);
            else if (words.Length > 0)
                Command(words);
            // Every line advances one frame, even a blank one or one that Command rejects, and
            // that frame clears the pressed keys after Update.
            EngineLoop.Frame();
        }
        EngineLoop.Quit();
    }

    /// <summary>What Unity's project settings and first scene set up; runs Init, then the game scene's Start.</summary>
    public static void Start()
    {
        Application.productName = "Blocks";
        Application.identifier = "com.example.blocks";
        Screen.width = 800;
        Screen.height = 600;
        // LoadScene first drops every object that is not kept and then calls this, so any scene
        // name other than "game" is left empty.
        SceneManager.sceneBuilder = scene => { if (scene == "game") BuildGame(); };
        // The first frame runs Init's Start. Objects made during that frame are not in its
        // snapshot, so the second frame starts them.
        new GameObject("Init").AddComponent<Init>();
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    /// <summary>Object.member [args]: what the inspector and the UI's buttons do.</summary>
    static void Command(string[] words)
    {
        // "Rating.Rate" splits into the object Rating and the member Rate. A name without exactly
        // one dot finds no object and ends at the error line.
        string[] target = words[0].Split('.');
        object[] args = words.Skip(1).ToArray();
        GameObject obj = target.Length == 2 ? GameObject.Find(target[0]) : null;
        // Components are tried in the order they were added, Transform first, and the first one
        // with a usable member of that name wins.
        foreach (Component component in obj != null ? obj.GetComponents<Component>() : new Component[0])
        {
            foreach (MemberInfo member in component.GetType().GetMember(target[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                // Only the parameter count is matched. Each word is converted to its parameter's
                // type, so "UI.SetPanel pnl_rate" passes a string.
                if (member is MethodInfo method && method.GetParameters().Length == args.Length)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    method.Invoke(component, args.Select((a, i) => Convert.ChangeType(a, parameters[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
                    return;
                }
                FieldInfo field = member as FieldInfo;
                PropertyInfo property = member as PropertyInfo;
                if (field != null || property != null)
                {
                    // With no argument the value is printed. Otherwise only the first word is
                    // converted and stored, so "AddDelCubes.ray_length 5" sets 5f.
                    if (args.Length == 0)
                        Console.WriteLine(words[0] + " = " + (field != null ? field.GetValue(component) : property.GetValue(component)));
                    else if (field != null)
                        field.SetValue(component, Convert.ChangeType(args[0], field.FieldType, CultureInfo.InvariantCulture));
                    else
                        property.SetValue(component, Convert.ChangeType(args[0], property.PropertyType, CultureInfo.InvariantCulture));
                    return;
                }
            }
        }
        Console.WriteLine("no such object or member: " + words[0]);
    }

    static GameObject Make(string name, Vector3 position = default)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = position;
        return obj;
    }

    /// <summary>The scene "game", in its plainest form, wired as the inspector would.</summary>
    static void BuildGame()
    {
        // The camera looks along +z from (8.5,4.5,0). The chunk's box, centred at (8,4,18) with
        // size (16,8,16), spans x 0 to 16, y 0 to 8 and z 10 to 26.
        Make("Main Camera", new Vector3(8.5f, 4.5f, 0)).AddComponent<Camera>();
        GameObject chunk = Make("Chunk", new Vector3(8, 4, 18));
        chunk.tag = "Chunk";
        chunk.AddComponent<BoxCollider>().size = new Vector3(16, 8, 16);

        Make("MyBuilder").AddComponent<MyBuilder>().aim_stage = 1;
        AddDelCubes adc = Make("AddDelCubes").AddComponent<AddDelCubes>();
        // (400,300) is the centre of the 800 by 600 screen set in Start, so a ray through the
        // crosshair leaves the camera straight along +z.
        adc.img_crosshair = Make("crosshair", new Vector3(400, 300, 0)).transform;
        adc.ray_length = 20;
        AimCursor cursor = Make("AimCursor").AddComponent<AimCursor>();
        cursor.aim_object = Make("marker").transform;
        cursor.adjust = new Vector3(0.5f, 0.5f, 0.5f);
        Make("aim1", new Vector3(3.5f, 1.5f, 2.5f)).AddComponent<AimCube>();
        Make("aim2", new Vector3(6.5f, 1.5f, 2.5f)).AddComponent<AimCube>();

        GameObject ui = Make("UI");
        GameObject running = Make("pnl_running"), rate = Make("pnl_rate");
        running.transform.parent = rate.transform.parent = ui.transform;
        // pnl_rate starts inactive, so GameObject.Find misses it until it is shown.
        rate.SetActive(false);
        ui.AddComponent<ManageUI>().panels = new[] { running, rate };
        Make("Rating").AddComponent<Rating>();
        Make("Screenshots").AddComponent<Screenshots>().canvas_obj = Make("Canvas");

        SoundManager sound = Make("Sound").AddComponent<SoundManager>();
        foreach (string source in new[] { "click", "music" })
            Make(source).AddComponent<AudioSource>().transform.parent = sound.transform;
        sound.sound_button = Make("SoundButton");
        sound.sound_button.AddComponent<Image>();
        sound.music_button = Make("MusicButton");
        sound.music_button.AddComponent<Image>();
        sound.sound_on = new Sprite { name = "sound_on" };
        sound.sound_off = new Sprite { name = "sound_off" };
        sound.music_on = new Sprite { name = "music_on" };
        sound.music_off = new Sprite { name = "music_off" };

        Admob ads = Make("Ads").AddComponent<Admob>();
        // The ids are read from ad_ids.txt beside the executable. If that file is absent,
        // ReadAllText throws and the scene is left half built.
        ads.id_file = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ad_ids.txt")));
        ads.use_banners = ads.use_interstitials = ads.use_video = true;
        ads.ad_video_id = "test-rewarded-video-id";
        Make("GameCore").AddComponent<GameCore>();
    }
}
