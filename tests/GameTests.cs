using UnityEngine;
using Xunit;

// Each test gets a fresh scene, the one that the start builds, and types the start's commands.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, and the Scene constructor resets the static world.
    /// </summary>
    readonly Scene m_Scene = new Scene();

    Vector3 Paw => m_Scene.Paw.transform.position;
    Vector3 Mouse => m_Scene.Mouse.transform.position;
    Rigidbody Body => m_Scene.Mouse.GetComponent<Rigidbody>();

    void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            // Do is not an iterator, so the command and its frames run even though the result is
            // dropped.
            m_Scene.Do(line);
        }
    }

    float Height(int key) => m_Scene.Keys[key].transform.position.y;

    [Fact]
    public void PawFollowsTheCursor()
    {
        // 400 and 300 pixels are world x 4 and z 3 at 100 pixels a unit; 60 frames give the paw
        // time to arrive.
        Run("move 400 300", "wait 60");
        Assert.Equal(new Vector3(4, 5, 3).ToString(), Paw.ToString());
    }

    [Fact]
    public void CooldownsCountDownAndShowWholeSeconds()
    {
        var paw = m_Scene.Paw;
        paw.attackOneCooldown = 2.5f;
        paw.attackTwoCooldown = 1.01f;
        paw.cooldownOne();
        paw.cooldownTwo();
        // One call subtracts one deltaTime of 0.02: 2.5 becomes 2.48 and 1.01 becomes 0.99, shown
        // as "0".
        Assert.Equal(2.48f, paw.attackOneCooldown, 4);
        Assert.Equal("2", paw.attackOneCooldownText.text);
        Assert.Equal("0", paw.attackTwoCooldownText.text);
    }

    [Fact]
    public void HeldKeySinksAndSpringsBackOnRelease()
    {
        Run("press s");
        Assert.True(Height(1) < 0);
        Assert.True(KeyManager.Instance.m_KeyPressed.gameObject.activeSelf);
        Run("wait 20");
        Assert.Equal(-1f, Height(1));
        Run("release s", "wait 20");
        Assert.Equal(0f, Height(1));
        Assert.False(KeyManager.Instance.m_KeyPressed.gameObject.activeSelf);
        Assert.Equal(0f, Height(0));
    }

    [Fact]
    public void RisingKeyBouncesOnlyTheMouseOnIt()
    {
        var bounce = KeyManager.Instance.m_KeyUpWithMouse.gameObject;
        // The paw touching key S must not make S bounce anything; only the mouse on A is bounced.
        m_Scene.Keys[1].gameObject.SendMessage("OnCollisionEnter", new Collision { collider = m_Scene.Paw.GetComponent<Collider>() });
        Run("land a", "press a", "press s", "wait 20", "release a", "release s");
        Assert.True(Body.velocity.y > 0);
        Assert.True(bounce.activeSelf);
        Run("wait 20");
        Assert.False(bounce.activeSelf);
        var speed = Body.velocity.y;
        Run("leave a", "press a", "wait 20", "release a", "wait 20");
        Assert.Equal(speed, Body.velocity.y);
    }

    [Fact]
    public void HomeKeyScoresAndRespawnsTheMouse()
    {
        Run("land a");
        Assert.Equal(0, m_Scene.Game.MouseScore);
        // A nonzero velocity makes the reset to zero on reaching home observable.
        Body.velocity = Vector3.up;
        Run("land home");
        Assert.Equal(1, m_Scene.Game.MouseScore);
        Assert.Equal(m_Scene.Respawn.Spawnpoint.position, Mouse);
        Assert.Equal(Vector3.zero, Body.velocity);
    }

    [Fact]
    public void FallingMouseRespawns()
    {
        Run("land d");
        Body.velocity = Body.angularVelocity = Vector3.up;
        Run("fall");
        Assert.Equal(m_Scene.Respawn.Spawnpoint.position, Mouse);
        Assert.Equal(Vector3.zero, Body.velocity);
        Assert.Equal(Vector3.zero, Body.angularVelocity);
    }

    [Fact]
    public void SmashDropsToTheMouseScoresAndRespawnsIt()
    {
        // Key D is third, at x 4, and 400 pixels puts the paw over x 4.
        Run("land d", "move 400 0", "wait 60", "click 0", "wait 2");
        Assert.InRange(Paw.y, 1f, 4f);
        Run("touch");
        Assert.Equal(1, m_Scene.Game.CatScore);
        Assert.Equal(m_Scene.Respawn.Spawnpoint.position, Mouse);
        Run("wait 60");
        Assert.Equal("(4.00, 5.00, 0.00)", Paw.ToString());
    }

    [Fact]
    public void SwipeDropsThenSweepsPastTheMouse()
    {
        // 300 pixels is x 3, one unit short of the mouse on D; a touch before any attack scores
        // nothing.
        Run("land d", "move 300 0", "wait 60", "touch");
        Assert.Equal(0, m_Scene.Game.CatScore);
        Run("click 1", "wait 3");
        Assert.True(Paw.y < 2);
        Run("touch", "wait 3");
        Assert.Equal(1, m_Scene.Game.CatScore);
        Assert.True(Paw.x > Mouse.x);
    }

    [Fact]
    public void UnreadableLineGetsOneMessage()
    {
        foreach (var line in new[] { "jump", "press q", "wait" })
        {
            // No key is named Q, and "wait" lacks its count.
            Assert.Equal(new[] { "cannot read: " + line }, m_Scene.Do(line));
        }
        Assert.NotEmpty(m_Scene.Do("press a"));
    }
}
