/*
 * Each test builds a fresh GameScene, whose Load resets game time and input, then advances fixed
 * frames of game time and presses keys to check positions, enabled flags, sound play counts and
 * the prompt along the game's timeline. The engine, Time and Input are static, so the tests depend
 * on xUnit running one class's tests one at a time and on that reset. Script exceptions that the
 * engine logs go to a captured writer, letting a test assert that none occurred.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the scene the example builds, stepping game time and pressing keys as the host does.
public class GameTests
{
    /// <summary>
    /// 0.05 s per frame, 20 frames per game second.
    /// </summary>
    const float Frame = 0.05f;
    readonly GameScene scene = new GameScene();
    // What the engine logs of the scripts' exceptions.
    readonly StringWriter errors = new StringWriter();

    public GameTests() => Console.SetError(errors);

    /// <summary>
    /// Starting t at half a frame keeps float drift from adding or dropping a step: Run(1.9f) steps
    /// while 0.025 + 0.05k &lt; 1.9, so k runs 0 to 37, 38 frames, exactly 1.9 s.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = Frame / 2; t < seconds; t += Frame)
            Engine.Step(Frame);
    }

    // Down on one frame, up on the next.
    static void Type(string key)
    {
        // Each Type takes two frames, 0.1 s of game time.
        Input.Press(key);
        Engine.Step(Frame);
        Engine.Step(Frame);
    }

    static GameObject Item() => GameObject.FindGameObjectWithTag("Object");
    Repair Repair => scene.RepairManager.GetComponent<Repair>();
    static GameObject[] Parts() => GameObject.FindGameObjectsWithTag("Part");
    static GameObject[] Slots() => GameObject.FindGameObjectsWithTag("Slot");

    void TypeRow()
    {
        // Walks a copy taken before the first key, so the letters sent are the row as it stood
        // then.
        foreach (string letter in Repair.mustWrite.ToList())
            Type(letter);
    }

    /// <summary>
    /// Run calls add up, so the checks fall at 1.9, 2.2, 2.8, 3.2 and 3.6 s of game time.
    /// </summary>
    [Fact]
    public void StartUpTimelineEnablesUiThenTravelThenShake()
    {
        Run(1.9f);
        Assert.Equal("", errors.ToString());
        Assert.False(scene.Style.enabled);
        Assert.Equal(0, scene.Shing.plays);
        Assert.False(scene.Hero.GetComponent<MovePlayer>().enabled);
        Assert.False(Item().GetComponent<MoveObjects>().enabled);

        Run(0.3f);
        Assert.True(scene.Style.enabled);
        Assert.Equal(1, scene.Shing.plays);
        Run(0.6f);
        Assert.Equal(new Vector3(-10, 0, 0), scene.Hero.transform.position);
        Assert.Equal(new Vector3(0, 5, -20), scene.Camera.transform.position);
        Assert.Equal(0, scene.Jump.plays);

        Run(0.4f);
        Assert.False(scene.Style.enabled);
        Assert.True(scene.Hero.transform.position.x > -10);
        Assert.True(scene.Camera.transform.position.z > -20);
        Assert.InRange(Item().transform.position.x, 0.1f, 9.9f);
        Assert.Equal(1, scene.LetsGo.plays);
        Assert.False(scene.Camera.GetComponent<CameraShake>().enabled);

        Run(0.4f);
        Assert.True(scene.Camera.GetComponent<CameraShake>().enabled);
    }

    /// <summary>
    /// At 4 s nothing is playable yet; by 8 s hero, camera and item rest on their markers and the
    /// prompt shows the row followed by " * 2".
    /// </summary>
    [Fact]
    public void HeroCameraAndItemReachTheirMarksThenThePromptOpensTyping()
    {
        Run(4);
        Assert.Equal("", scene.Prompt.text);
        Assert.False(scene.Hero.GetComponent<MovePlayer>().CanPlay);

        Run(4);
        Assert.Equal(new Vector3(-2, 0, 0), scene.Hero.transform.position);
        Assert.Equal(new Vector3(0, 2, -10), scene.Camera.transform.position);
        Assert.Equal(new Vector3(0, 0, 0), Item().transform.position);
        Assert.Equal(Item().GetComponent<MoveObjects>().life, Repair.mustWrite.Count);
        Assert.All(Repair.mustWrite, letter => Assert.Matches("^[a-z]$", letter));
        Assert.Equal(string.Concat(Repair.mustWrite) + " * 2", scene.Prompt.text);
        Assert.True(scene.Hero.GetComponent<MovePlayer>().CanPlay);
    }

    /// <summary>
    /// The first letter is typed at about 4 s, before play opens, and a wrong key after 8 s;
    /// neither may count as a hit.
    /// </summary>
    [Fact]
    public void RightKeysHitAndSeatTheFirstPartWhileEarlyAndWrongKeysCountNothing()
    {
        Run(4);
        string first = Repair.mustWrite[0];
        Type(first);
        Run(4);
        Type(first == "a" ? "b" : "a");
        Assert.Equal(0, scene.Coup.plays);

        // A single Step here leaves the key down, so the hit shows before the key is released.
        Input.Press(first);
        Engine.Step(Frame);
        Assert.Equal(1, scene.Coup.plays);
        Assert.True(scene.HitEffect.GetComponent<MeshRenderer>().enabled);
        Assert.True(scene.Camera.GetComponent<CameraShake>().shakeDuration > 0);
        Engine.Step(Frame);
        Assert.NotEqual(new Vector3(0, 2, -10), scene.Camera.transform.position);
        Assert.False(scene.HitEffect.GetComponent<MeshRenderer>().enabled);

        foreach (string letter in Repair.mustWrite.Skip(1))
            Type(letter);
        int life = Repair.mustWrite.Count;
        Assert.Equal(life, scene.Coup.plays);
        Assert.Equal(Slots()[0].transform.position, Parts()[0].transform.position);
        Assert.NotEqual(Slots()[1].transform.position, Parts()[1].transform.position);
        Assert.Equal(0, scene.Allright.plays);
        // A finished row seats just the first part; typing its first letter again still counts a
        // hit.
        Type(first);
        Assert.Equal(life + 1, scene.Coup.plays);
    }

    [Fact]
    public void LastPartLiftsTheItemAndItsTurnEndBringsANewItemAndRow()
    {
        Run(8);
        string first = Repair.mustWrite[0];
        TypeRow();
        TypeRow();
        Assert.Equal(1, scene.Allright.plays);
        Assert.Equal(2, scene.Jump.plays);
        GameObject old = Item();
        Run(3);
        Assert.Equal("", scene.Prompt.text);
        Assert.Equal(new Vector3(-10, 0, 0), scene.Hero.transform.position);
        Assert.Equal(new Vector3(0, 5, -20), scene.Camera.transform.position);
        Assert.True(old.transform.position.y > 10);
        Assert.Equal(Slots()[1].transform.position, Parts()[1].transform.position);

        // Waits at most 200 frames, 10 s, for a new item to replace the old one, so the loop ends
        // even if none appears.
        for (int frame = 0; Item() == old && frame < 200; frame++)
            Engine.Step(Frame);
        Assert.Single(GameObject.FindGameObjectsWithTag("Object"));
        Assert.Equal(2, Parts().Length);
        Assert.NotEqual(Slots()[0].transform.position, Parts()[0].transform.position);
        Assert.Equal(new Vector3(10, 10, 0), Item().transform.position);
        Assert.Empty(Repair.mustWrite);
        Assert.False(scene.Hero.GetComponent<MovePlayer>().enabled);
        // The old row's first letter, typed before the new row is drawn, throws nothing.
        Type(first);
        Assert.Equal("", errors.ToString());

        Run(1.2f);
        Assert.Equal(2, scene.LetsGo.plays);
        Assert.Equal(Item().GetComponent<MoveObjects>().life, Repair.mustWrite.Count);
        Run(5);
        Assert.Equal(string.Concat(Repair.mustWrite) + " * 2", scene.Prompt.text);
        TypeRow();
        TypeRow();
        Assert.Equal(2, scene.Allright.plays);
    }
}
