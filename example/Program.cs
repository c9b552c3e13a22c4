// The host's part: loads the scene, runs its frames in real time until Ctrl+C, passes typed letters on as
// key presses, and prints what the screen and speakers would show.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

GameScene scene = new GameScene();
ConcurrentQueue<char> typed = new ConcurrentQueue<char>();
// Reads keys on its own thread so the frame loop never waits; with redirected input the thread
// ends at end of stream, where Read gives -1, and the background flag keeps it from holding the
// process open.
new Thread(() =>
{
    while (true)
    {
        int key = Console.IsInputRedirected ? Console.Read() : Console.ReadKey(true).KeyChar;
        if (key < 0)
            return;
        typed.Enqueue((char)key);
    }
}) { IsBackground = true }.Start();

// plays keeps the last count seen per source, so several plays within one frame print as one line.
AudioSource[] sounds = { scene.Shing, scene.Jump, scene.LetsGo, scene.Coup, scene.Allright };
int[] plays = new int[sounds.Length];
(string label, Func<string> show)[] screen =
{
    ("prompt", () => scene.Prompt.text),
    ("Style image", () => scene.Style.enabled ? "shown" : "hidden"),
    ("hit effect", () => scene.HitEffect.GetComponent<MeshRenderer>().enabled ? "shown" : "hidden"),
    ("hero", () => Round(scene.Hero)),
    ("camera", () => Round(scene.Camera)),
    ("item", () => Round(GameObject.FindGameObjectWithTag("Object"))),
};
// Starts all null, so the first frame prints every entry.
string[] shown = new string[screen.Length];
Console.WriteLine("Type the letters shown to hammer each part into its slot. Ctrl+C ends.");

Stopwatch clock = Stopwatch.StartNew();
double last = 0;
while (true)
{
    // Keys queued by Press become down on this Step and up on the next.
    while (typed.TryDequeue(out char key))
        Input.Press(char.ToLowerInvariant(key).ToString());
    double now = clock.Elapsed.TotalSeconds;
    // Each frame advances game time by the real time since the last one.
    Engine.Step((float)(now - last));
    last = now;
    for (int i = 0; i < sounds.Length; i++)
        if (sounds[i].plays != plays[i])
        {
            plays[i] = sounds[i].plays;
            Console.WriteLine($"{Time.time,6:0.0}s  sound: {sounds[i].gameObject.name}");
        }
    for (int i = 0; i < screen.Length; i++)
    {
        string value = screen[i].show();
        if (value != shown[i])
            Console.WriteLine($"{Time.time,6:0.0}s  {screen[i].label}: {shown[i] = value}");
    }
    Thread.Sleep(30);
}

// MathF.Round rounds halves to even, so (2.5, -1.6, 0.4) prints "2, -2, 0".
static string Round(GameObject g)
{
    Vector3 p = g.transform.position;
    return string.Join(", ", new[] { p.x, p.y, p.z }.Select(v => (int)MathF.Round(v)));
}
