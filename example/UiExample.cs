// The example's second half: plays the host once for the 002_part helpers no game screen uses (UIActionBtn, UIBtnWWW, Test, FPS).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

static class UiExample
{
    // A Test object as a prefab (the EZ GUI stand-in's sprite form): the umbrella hides when its animation ends.
    private const string TEST_PREFAB = @"{ ""name"": ""Test"", ""c"": [{ ""type"": ""Test"" }], ""children"": [
        { ""name"": ""btn_hero"", ""c"": [{ ""type"": ""UIButton"" }] },
        { ""name"": ""Umbrella"", ""c"": [{ ""type"": ""PackedSprite"", ""hideAtStart"": true,
            ""anims"": [{ ""name"": ""open"", ""frames"": 6, ""onEnd"": ""Hide"" }] }] } ] }";

    /// <summary>
    /// Starts from a reset engine with a camera tagged MainCamera and a UIManager, which the taps
    /// go through. Each part then taps by object name and prints what changed.
    /// </summary>
    public static void Run()
    {
        Engine.Reset();
        GameObject cam = new GameObject("Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        UIManager ui = new GameObject("UI").AddComponent<UIManager>();
        Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();

        Title("UIActionBtn");
        UIActionBtn action = UIActionBtn.Create("btn_action", new Vector3(-1, 0, 0));
        // The method is named by a string, so renaming Receiver.Action would stop the call without
        // any compile error.
        action.scriptWithMethodToInvoke = receiver;
        action.methodToInvoke = "Action";
        // A tap with repeat off, with repeat on, while hidden and after deletion each print the
        // ray state. Actions then shows how many of these taps reached the receiver.
        Print("tap: " + ui.Tap("btn_action") + ", ray now " + ui.RayActive);
        action.repeat = true;
        Print("repeat button tap: " + ui.Tap("btn_action") + ", ray now " + ui.RayActive);
        action.repeat = false;
        action.Hide(true);
        Print("hidden button tap: " + ui.Tap("btn_action") + ", ray still " + ui.RayActive);
        action.Hide(false);
        action.deleted = true;
        Print("deleted button tap: " + ui.Tap("btn_action") + ", ray still " + ui.RayActive);
        Print("actions run: " + receiver.Actions);

        Title("UIBtnWWW");
        UIBtnWWW link = UIBtnWWW.Create("btn_link", new Vector3(1, 0, 0));
        link.URL = "http://www.example.com/";
        // The link should wait 0.5 seconds, so the count right after the tap is printed first.
        // Running 0.6 seconds then passes that delay.
        link.delay = 0.5f;
        Print("tap: " + ui.Tap("btn_link") + ", links opened at once: " + Application.OpenedURLs.Count);
        Engine.Run(0.6f);
        Print("after the button's delay: " + string.Join(", ", Application.OpenedURLs));
        link.controlIsEnabled = false;
        ui.Tap("btn_link");
        // The button is re-enabled before it is hidden, so the second tap tests hiding alone.
        // Another 0.6 seconds then shows whether either tap opened a link.
        link.controlIsEnabled = true;
        link.Hide(true);
        ui.Tap("btn_link");
        Engine.Run(0.6f);
        Print("links opened after the disabled and hidden taps: " + Application.OpenedURLs.Count);

        Title("Test");
        // A per-process temp folder holds the prefab only until Instantiate finishes. The root is
        // then restored and the folder deleted, so the clone no longer needs the file.
        string dir = Path.Combine(Path.GetTempPath(), "ui-example-" + Environment.ProcessId);
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "Test.prefab"), TEST_PREFAB);
        string root = Resources.Root;
        Resources.Root = dir;
        GameObject test = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Test", typeof(GameObject)));
        Resources.Root = root;
        Directory.Delete(dir, true);
        PackedSprite umbrella = test.transform.Find("Umbrella").GetComponent<PackedSprite>();
        Engine.Step(0.02f);
        Print("umbrella: " + umbrella);
        // The instantiated object's name gains "(Clone)", so the button's path has to include it.
        ui.Tap("Test(Clone)/btn_hero");
        Print("after a tap: " + umbrella);
        // The second tap comes 0.22 seconds in, while the umbrella still shows. The last print
        // comes after 0.52 seconds in all.
        Engine.Run(0.22f);
        ui.Tap("Test(Clone)/btn_hero");
        Print("tapped again while it shows: " + umbrella);
        Engine.Run(0.3f);
        Print("when its animation ends: " + umbrella);

        Title("FPS");
        new GameObject("FpsOwner").AddComponent<FpsOwner>();
        // Runs eight frames alternating 0.02 and 0.03 seconds, 0.2 seconds in total.
        for (int i = 0; i < 8; i++) Engine.Step(i % 2 == 0 ? 0.02f : 0.03f);
        // Keeps the first line of the screen description that starts with "label". First throws if
        // there is no such line.
        Print("figure shown: " + ScreenView.Describe().Split('\n').First(l => l.StartsWith("label")).Trim());
    }

    private static void Title(string pName)
    {
        Console.WriteLine();
        Console.WriteLine("== " + pName + " ==");
    }

    private static void Print(string pLine)
    {
        Console.WriteLine("-> " + pLine);
    }

    // The script a button calls by name.
    private class Receiver : MonoBehaviour
    {
        /// <summary>
        /// Counts the calls that reached Action.
        /// </summary>
        public int Actions;

        private void Action()
        {
            Actions++;
            Debug.Log("Receiver: Action called");
        }
    }

    // FPS is a plain class: its owner calls it each frame.
    private class FpsOwner : MonoBehaviour
    {
        /// <summary>
        /// FPS is created together with its owner. The owner forwards Start, Update and OnGUI to it
        /// each frame.
        /// </summary>
        private readonly FPS FFps = new FPS();

        private void Start() { FFps.Start(); }
        private void Update() { FFps.Update(); }
        private void OnGUI() { FFps.OnGUI(); }
    }
}
