/*
 * Exercises the actor animation and effect components by calling them from Lua, as a game script
 * would. The constructor writes a temporary asset folder holding one animation text file and a
 * main.lua that defines `T.anim` and `T.actor`. It points `Resources` there, fixes the frame time
 * and starts Lua. Each test calls those Lua functions through `LuaManager.Call`, then steps frames
 * with `Engine.RunFrame`. It checks the displayed sprite through `Frame` and checks effect objects
 * by the names of their clones.
 */
using System;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActorTests
{
    /// <summary>
    /// `T.anim` makes one animation from an asset path and another on a given object. It plays the
    /// second with an euler-angle table instead of a direction enum. `T.actor` parses an asset into
    /// an existing `Actor`, plays Move Up and starts a short, a remote and an idle effect.
    /// </summary>
    const string Main = @"T = {}
function T.anim(go)
  local a = ActorAnimation.Create('Anim/hero')
  a:Play(ActionType.Move, ActionDirection.Left)
  local b = ActorAnimation.Construct('Anim/hero', go)
  b:Play(ActionType.Move, {x = 0, y = 0, z = 180})
  return a, b
end
function T.actor(a, asset)
  a:Parse(asset)
  a:Play(ActionType.Move, ActionDirection.Up)
  a:PlayShortEffect('Fx/hit')
  a:PlayRemoteEffect('Fx/boom')
  a:PlayIdleEffect('Fx/aura')
end";

    public ActorTests()
    {
        Engine.Reset();
        string dir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(dir, "Anim"));
        // Each line reads action, direction, frames per second, then comma-separated frame paths.
        // The tests see each sprite by the part after the slash, so m/l0 shows as l0.
        File.WriteAllText(Path.Combine(dir, "Anim/hero.txt"), "Idle Down 4 i/d0,i/d1\nMove Up 4 m/u0,m/u1,m/u2\nMove Left 2 m/l0,m/l1\nMove Down 4 m/d0,m/d1\n");
        File.WriteAllText(Path.Combine(dir, "main.lua"), Main);
        Resources.folder = dir;
        // A quarter second per `RunFrame`. A 4 fps action therefore changes frame on every step,
        // and a 2 fps action on every second step.
        Time.deltaTime = 0.25f;
        LuaManager.Start(Path.Combine(dir, "main.lua"));
    }

    static string Frame(Component c) { return c.GetComponent<Image>().sprite.name; }

    [Fact]
    public void CreateConstructAndPlay()
    {
        var go = new GameObject("target");
        // The Lua return values come back in order as an object array.
        object[] r = LuaManager.Call("T", "anim", new object[] { go });
        var a = (ActorAnimation)r[0];
        var b = (ActorAnimation)r[1];
        Assert.Equal("Anim/hero", a.gameObject.name);
        Assert.Same(go, b.gameObject);
        // Left runs at 2 fps (a frame every 2 steps), Down (euler z 180) at 4 fps, both looping.
        string seen = Frame(a) + Frame(b);
        for (int i = 0; i < 4; i++) { Engine.RunFrame(); seen += " " + Frame(a) + Frame(b); }
        // Tracing `a` (Left, 2 frames at 2 fps) gives l0, l0, l1, l1, l0. Tracing `b` (Down, 2
        // frames at 4 fps) gives d0, d1, d0, d1, d0. Both wrap back to their first frame.
        Assert.Equal("l0d0 l0d1 l1d0 l1d1 l0d0", seen);
    }

    [Fact]
    public void ToDirectionEnumSectors()
    {
        // For angle a, the vector (-sin a, cos a) points up at 0° and turns towards left as a
        // grows. The eight angles sit 20° into each 45° sector. The extra 25° and 350° show that
        // the Up/LeftUp border lies between 20° and 25°, and that a small negative angle wraps
        // round to Up.
        object[] r = LuaScriptMgr.DoString(LuaManager.L, @"local d = {}
for i = 0, 7 do local a = math.rad(i * 45 + 20); d[#d + 1] = ActorAnimation.ToDirectionEnum({x = -math.sin(a), y = math.cos(a), z = 0}) end
for _, deg in ipairs({25, 350}) do local a = math.rad(deg); d[#d + 1] = ActorAnimation.ToDirectionEnum({x = -math.sin(a), y = math.cos(a), z = 0}) end
return table.unpack(d)");
        Assert.Equal(new object[] { ActionDirection.Up, ActionDirection.LeftUp, ActionDirection.Left, ActionDirection.LeftDown,
            ActionDirection.Down, ActionDirection.RightDown, ActionDirection.Right, ActionDirection.RightUp,
            ActionDirection.LeftUp, ActionDirection.Up }, r);
    }

    [Fact]
    public void ActorEffects()
    {
        var parent = new GameObject("parent");
        var go = new GameObject("actor", typeof(Image));
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(5, 6, 0);
        var actor = go.AddComponent<Actor>();
        LuaManager.Call("T", "actor", new object[] { actor, Resources.Load("Anim/hero") });
        // The short and idle effects are created as children of the actor.
        GameObject hit = go.transform.Find("hit(Clone)").gameObject, aura = go.transform.Find("aura(Clone)").gameObject;
        GameObject boom = parent.transform.Find("boom(Clone)").gameObject;
        // The remote effect goes under the actor's parent at the actor's local position, (5, 6,
        // 0).
        Assert.Equal(new Vector3(5, 6, 0), boom.transform.localPosition);
        // Move Up: 3 frames at 4 fps, so the short and remote effects go after 0.75 s.
        Engine.RunFrame(); Engine.RunFrame();
        Assert.True(hit != null && boom != null);
        Assert.Equal("u2", Frame(actor));
        Engine.RunFrame();
        // The `== null` checks rely on destroyed objects comparing equal to null. After the third
        // step only the idle effect is still alive.
        Assert.True(hit == null && boom == null && aura != null);
        Assert.Equal("u0", Frame(actor));

        // The first `TakeoverEffect` returns the live aura; the second returns an empty table. The
        // aura is still alive after the handover, so the test destroys it itself. Lua lengths
        // arrive as doubles.
        Assert.Equal(new object[] { 1.0, aura, 0.0 }, Run(actor, "local t = a:TakeoverEffect(); local u = a:TakeoverEffect(); return #t, t[1], #u"));
        Assert.True(aura != null);
        UnityEngine.Object.DestroyImmediate(aura);

        Engine.RunFrame();
        // `ClearEffects` removes both effects. `Play()` with no arguments keeps the Move Up cycle
        // going, as the u0 to u1 step below shows.
        Run(actor, "a:PlayIdleEffect('Fx/aura'); a:PlayShortEffect('Fx/hit'); a:ClearEffects(); a:Play()");
        Assert.Equal("u0", Frame(actor));
        Engine.RunFrame();
        Assert.Equal("u1", Frame(actor));
        Assert.Equal(0, go.transform.childCount);
        // After `Clear`, the aura is gone and the next step leaves the frame on u1, so the
        // animation has stopped.
        Run(actor, "a:PlayIdleEffect('Fx/aura'); a:Clear()");
        Engine.RunFrame();
        Assert.Equal(0, go.transform.childCount);
        Assert.Equal("u1", Frame(actor));
    }

    /// <summary>
    /// Each call redefines `T.run` with the given body and binds the actor to `a`. Later calls
    /// therefore replace earlier bodies.
    /// </summary>
    static object[] Run(Actor actor, string body)
    {
        LuaScriptMgr.DoString(LuaManager.L, "function T.run(a) " + body + " end");
        return LuaManager.Call("T", "run", new object[] { actor });
    }

    [Fact]
    public void WrongCallsFromLua()
    {
        var go = new GameObject("actor", typeof(Image));
        var actor = go.AddComponent<Actor>();
        Assert.Contains("Actor class does not have a constructor function",
            Assert.Throws<Exception>(() => LuaScriptMgr.DoString(LuaManager.L, "Actor.New()")).Message);
        // `Play` with a single argument matches no overload. The Lua error surfaces in C# as an
        // `Exception` that carries the message.
        Assert.Contains("invalid arguments to method: Actor.Play",
            Assert.Throws<Exception>(() => Run(actor, "a:Play(ActionType.Idle)")).Message);
    }
}
