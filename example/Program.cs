// The engine's part: builds the scene that the scripts' fields name, runs the frames from typed
// commands and prints what a player would see.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Example
{
    static readonly string[] buttons = {"Left", "Right", "Forward", "Back", "Soft Drop", "Drop", "Swap", "Pause",
        "Rotate X clockwise", "Rotate X counterclockwise", "Rotate Y clockwise", "Rotate Y counterclockwise",
        "Rotate Z clockwise", "Rotate Z counterclockwise", "Camera left", "Camera right"};

    /// <summary>The three child cubes of each piece, as x and z offsets from the root cube.</summary>
    static readonly int[][] shapes = {
        new[] {-1, 0, 1, 0, 2, 0}, new[] {-1, 0, 1, 0, 1, 1}, new[] {-1, 0, 1, 0, -1, 1}, new[] {1, 0, 0, 1, 1, 1},
        new[] {-1, 0, 0, 1, 1, 1}, new[] {-1, 0, 1, 0, 0, 1}, new[] {1, 0, 0, 1, -1, 1}};

    public gamelogicscript game;
    public menulogicscript menu;
    TextWriter output;

    /// <summary>
    /// Each Example rebuilds the whole scene on the static Engine, Screen, Time and Application
    /// state, so a new instance starts from the menu whatever an earlier one left behind.
    /// </summary>
    public Example(TextWriter output)
    {
        this.output = output;
        // Engine.scene is static, so without this clear a second Example would also run the first
        // one's behaviours each frame.
        Engine.scene.Clear();
        // A Quit left over from an earlier instance would otherwise make Step skip every frame.
        Application.quitRequested = false;
        Screen.width = 1024;
        Screen.height = 768;
        // The fixed step gives 50 frames a second, and Frames converts typed seconds with it:
        // "wait 1.1" runs 55 frames.
        Time.deltaTime = 0.02F;

        GameObject logic = Add("Game logic", null, 0, 0);
        game = logic.AddComponent<gamelogicscript>();
        // Index i ties the name in game.blocks to shapes[i]. The piece, its ghost and the single
        // cube are kept out of the scene, so they only appear once the scripts clone them, and
        // ShowWell tells those clones apart by their name suffix.
        for (int i = 0; i < 7; i++)
        {
            game.blockpieces[i] = Piece(game.blocks[i], shapes[i]);
            game.alphapieces[i] = Piece(game.blocks[i] + " ghost", shapes[i]);
            game.smallpieces[i] = Cube(game.blocks[i] + " cube");
        }
        Transform camera = Add("Main Camera", null, 0, 0).transform;
        game.cameraobject = camera;
        Transform hudtext = Add("HUD text", null, 0, 0).transform;
        game.linesclearedtext = Text("Lines", hudtext, 0, 0.05F, "Lines cleared: 0");
        game.pointstext = Text("Points", hudtext, 0, 0, "Points: 0");
        // A viewport y of 1.03 is just above the screen, so Show leaves the text out until
        // something moves it into the 0 to 1 range.
        game.gameovertexttransform = Text("Game Over", null, 0.5F, 1.03F, "Game Over").transform;

        menu = Add("Menu", null, 0, 0).AddComponent<menulogicscript>();
        menu.gamelogicobject = logic;
        menu.maincamera = camera;
        menu.hudtext = hudtext;
        menu.planes = Add("Planes", null, 0, 0).transform;
        menu.explaintext = Text("Explain", null, 0.5F, 0.3F, "");
        // An x of -6 keeps the text outside the viewport, so Show does not print it until it is
        // moved.
        menu.controlstext = Text("Controls", null, -6, 0.7F, "Controls: " + string.Join(", ", buttons)).gameObject;
        // The texture names become the labels of the texture buttons, so "click volume on" can
        // find that button.
        menu.volumeontexture = new Texture2D { name = "volume on" };
        menu.volumeofftexture = new Texture2D { name = "volume off" };
        menu.audiomanager = Add("Music", null, 0, 0).AddComponent<AudioSource>();

        GameObject overlay = Add("HUD", null, 0, 1);
        HUD hud = overlay.AddComponent<HUD>();
        overlay.AddComponent<GUITexture>();
        hud.gamelogicobject = logic;
        GameObject shade = Add("Pause shade", null, 0, 1);
        hud.pausegradient = shade.AddComponent<GUITexture>();
        // One frame runs each behaviour's Main and Start and fills GUI.drawn, so the first show or
        // click already sees the menu's buttons.
        Engine.Frame();
    }

    /// <summary>A scene object at viewport or world position (x, y).</summary>
    static GameObject Add(string name, Transform parent, float x, float y)
    {
        GameObject added = new GameObject(name);
        if (parent == null)
            Engine.scene.Add(added);
        else
            added.transform.parent = parent;
        // The position is set after parenting because the parent setter keeps the world position.
        // Every parent used here sits at the origin, so local and world positions are the same.
        added.transform.localPosition = new Vector3(x, y, 0);
        return added;
    }

    static GUIText Text(string name, Transform parent, float x, float y, string text)
    {
        GUIText added = Add(name, parent, x, y).AddComponent<GUIText>();
        added.text = text;
        return added;
    }

    /// <summary>An asset: a cube with blank art, outside the scene.</summary>
    static GameObject Cube(string name)
    {
        GameObject cube = new GameObject(name);
        cube.AddComponent<Renderer>();
        return cube;
    }

    static GameObject Piece(string name, int[] offsets)
    {
        GameObject root = Cube(name);
        // The offsets come in x, z pairs, and y is always 0, so every piece is flat in one layer.
        // Shape 0 puts cubes at x -1, 1 and 2 beside the root: a line of four.
        for (int i = 0; i < 6; i += 2)
        {
            Transform child = Cube(name + " part").transform;
            child.parent = root.transform;
            child.localPosition = new Vector3(offsets[i], 0, offsets[i + 1]);
        }
        return root;
    }

    /// <summary>Runs one typed command.</summary>
    public void Run(string line)
    {
        // For "hold Soft Drop 0.5", words[0] is "hold", rest is "Soft Drop 0.5" and last is the
        // space before "0.5". That splits off button "Soft Drop" and 0.5 seconds, which is 25
        // frames.
        string[] words = line.Trim().Split(' ');
        string rest = string.Join(" ", words, 1, words.Length - 1);
        int last = rest.LastIndexOf(' ');
        double number, y;
        if (line.Trim() == "show")
            Show();
        else if (words[0] == "press")
        {
            if (Known(rest))
                Hold(rest, 1);
        }
        else if (words[0] == "hold" && last > 0 && Number(rest.Substring(last + 1), out number))
        {
            if (Known(rest.Substring(0, last)))
                Hold(rest.Substring(0, last), Frames(number));
        }
        else if (words[0] == "wait" && Number(rest, out number))
            for (int i = 0; i < Frames(number); i++)
                Step();
        else if (words[0] == "mouse" && words.Length == 3 && Number(words[1], out number) && Number(words[2], out y))
            Step(new Vector3((float) number, (float) y, 0));
        else if (words[0] == "click")
            Click(rest);
        else if (line.Trim() != "")
            output.WriteLine("unknown command: " + line);
    }

    static bool Number(string word, out double number)
    {
        return double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    static int Frames(double seconds)
    {
        // Math.Round sends halves to the even number, so 0.01 s, which is half a step, gives 0
        // frames.
        return (int) Math.Round(seconds / Time.deltaTime);
    }

    bool Known(string button)
    {
        if (Array.IndexOf(buttons, button) >= 0)
            return true;
        output.WriteLine("unknown button: " + button);
        return false;
    }

    /// <summary>Down in the first frame, held for the frames, then released in one more.</summary>
    void Hold(string button, int frames)
    {
        Input.pressed.Add(button);
        // A press is Hold with 1 frame: one frame with the button down and held, then one release
        // frame. "hold X 0.5" runs 26 frames in all. Math.Max keeps a zero-length hold at one down
        // frame.
        for (int i = 0; i < Math.Max(frames, 1); i++)
        {
            Input.held.Add(button);
            Step();
            // Clearing after the first step makes GetButtonDown true only in the first frame,
            // while GetButton stays true in each frame of the loop.
            Input.pressed.Clear();
        }
        Input.held.Clear();
        Input.released.Add(button);
        Step();
        Input.released.Clear();
    }

    /// <summary>The click lands in one frame, as a press goes down in one; one more frame runs after it.</summary>
    void Click(string label)
    {
        // GUI.drawn holds only the buttons from the latest frame, so a button must have been drawn
        // in the last frame to be clicked. The first matching label wins.
        foreach (var button in GUI.drawn)
            if (button.label == label)
            {
                Input.clicked = true;
                // GUI rects have their origin at the top left and the pointer at the bottom left,
                // so y is flipped to hit the centre. For the volume button at (0, 738, 30, 30),
                // the pointer goes to (15, 15), and GUI.Button flips it back to (15, 753), inside
                // the rect.
                Step(new Vector3(button.rect.x + button.rect.width / 2, Screen.height - button.rect.y - button.rect.height / 2, 0));
                Input.clicked = false;
                Step();
                return;
            }
        output.WriteLine("no button labelled: " + label);
    }

    void Step(Vector3 pointer)
    {
        Input.mousePosition = pointer;
        Step();
    }

    void Step()
    {
        // Once Quit is requested, no further frame runs, so later commands change nothing.
        if (!Application.quitRequested)
            Engine.Frame();
    }

    /// <summary>Prints the buttons, texts, overlays, music, pieces beside the view, camera and well.</summary>
    public void Show()
    {
        foreach (var button in GUI.drawn)
            output.WriteLine("button " + button.label + " at " + Format(button.rect.x, button.rect.y, button.rect.width, button.rect.height));
        foreach (GameObject root in Engine.scene)
        {
            // Text positions are viewport fractions. Only texts inside the 0 to 1 square with
            // non-empty text are printed.
            foreach (GUIText text in root.GetComponentsInChildren(typeof(GUIText)))
            {
                Vector3 at = text.transform.position;
                if (at.x >= 0 && at.x <= 1 && at.y >= 0 && at.y <= 1 && text.text != "")
                    output.WriteLine("text at " + Format(at.x, at.y) + ": " + text.text);
            }
            foreach (GUITexture texture in root.GetComponentsInChildren(typeof(GUITexture)))
            {
                Rect inset = texture.pixelInset;
                // The pixel position is the viewport position scaled to the screen plus the inset.
                // The Pause shade, at viewport y 1, prints at (0, 0, 1024, 768) when its inset is
                // (0, -768, 1024, 768).
                float x = texture.transform.position.x * Screen.width + inset.x, y = texture.transform.position.y * Screen.height + inset.y;
                if (x < Screen.width && x + inset.width > 0 && y < Screen.height && y + inset.height > 0)
                    output.WriteLine("overlay " + texture.gameObject.name + " at " + Format(x, y, inset.width, inset.height));
            }
        }
        output.WriteLine("music " + (menu.audiomanager.mute ? "muted" : "on"));
        Transform camera = game.cameraobject;
        // Only direct, undestroyed children of the camera count. The sign of their local x tells
        // the side.
        foreach (Transform piece in camera.gameObject.GetComponentsInChildren(typeof(Transform)))
            if (piece.parent == camera && piece.gameObject)
                output.WriteLine("beside the view: " + piece.gameObject.name + (piece.localPosition.x > 0 ? " on the right" : " on the left"));
        output.WriteLine("camera at " + Format(camera.position.x, camera.position.y, camera.position.z));
        ShowWell();
    }

    /// <summary>Layer by layer from row 20 up: # a placed cube, @ the falling piece, o the ghost.</summary>
    void ShowWell()
    {
        // The array is indexed [row, x, z] and sized 21 by 11 by 11, so rows 0 to 20 and columns 1
        // to 10 fit directly.
        char[,,] well = new char[21, 11, 11];
        int top = 21;
        foreach (GameObject root in Engine.scene)
        {
            // Only root objects with a Renderer are drawn. These are the piece and cube clones,
            // since the built scene objects have no Renderer and pieces under the camera are not
            // roots.
            if (root.transform.parent != null || root.renderer == null)
                continue;
            char mark = root.name.EndsWith(" ghost(Clone)") ? 'o' : root.name.EndsWith(" cube(Clone)") ? '#' : '@';
            foreach (Transform cube in root.GetComponentsInChildren(typeof(Transform)))
            {
                // World y 19 is row 0 and y -1 is row 20, the bottom layer. A piece spawned at y
                // 20 lands at row -1 and is skipped.
                int x = (int) Math.Round(cube.position.x), row = 19 - (int) Math.Round(cube.position.y), z = (int) Math.Round(cube.position.z);
                if (x < 1 || x > 10 || z < 1 || z > 10 || row < 0 || row > 20)
                    continue;
                // Where marks share a cell, the earlier one in "@o#" wins. The falling piece over
                // its own ghost shows '@', never 'o'.
                if (well[row, x, z] == '\0' || "@o#".IndexOf(mark) < "@o#".IndexOf(well[row, x, z]))
                    well[row, x, z] = mark;
                // If no cube lands in the well, top stays 21 and the loop below prints no rows.
                // That is why the menu shows no "row ".
                top = Math.Min(top, row);
            }
        }
        for (int row = 20; row >= top; row--)
        {
            output.WriteLine("row " + row);
            for (int z = 1; z <= 10; z++)
            {
                string cells = "";
                for (int x = 1; x <= 10; x++)
                    cells += well[row, x, z] == '\0' ? '.' : well[row, x, z];
                output.WriteLine(cells);
            }
        }
    }

    static string Format(params float[] values)
    {
        // Values get at most two decimals and an invariant point: 0.05 prints as 0.05 and 738 as
        // 738.
        return "(" + string.Join(", ", Array.ConvertAll(values, v => v.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
    }

    public static int Main(string[] args)
    {
        // "--seed n" repeats the same random sequence, for example the piece order. Otherwise the
        // tick count seeds it.
        UnityEngine.Random.InitState(args.Length > 1 && args[0] == "--seed" ? int.Parse(args[1]) : Environment.TickCount);
        Example example = new Example(Console.Out);
        example.Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            example.Run(line);
            // The check after each command ends the loop as soon as a click reaches Quit. End of
            // input also returns 0.
            if (Application.quitRequested)
            {
                Console.WriteLine("quit");
                return 0;
            }
        }
        return 0;
    }
}
