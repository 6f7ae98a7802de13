/*
 * Drives HD_FlyCtrl and Money_FlyCtrl through timed waits and checks each stage of a flight,
 * including that the object ends inactive under UIPool. It then checks the mouse handle that
 * MainMono holds. __At compares positions axis by axis to two decimals.
 */
using System.Reflection;
using nortebex;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class EffectTests
{
    private static readonly Vector3 From = new Vector3(100, 200, 0), To = new Vector3(900, 2000, 0);

    [Fact]
    public void RewardEffectFliesEachChildToTheTargetAndGoesBackToThePool()
    {
        TestGame.Start(data => { });
        GameObject effect = new GameObject("HD_Fly");
        for (int i = 0; i < 3; i++)
        {
            new GameObject("hd" + i).transform.SetParent(effect.transform);
            effect.transform.GetChild(i).localPosition = new Vector3(i * 10, 0, 0);
        }
        HD_FlyCtrl fly = effect.AddComponent<HD_FlyCtrl>();
        fly.Fly(From, To);
        // Fly starts the effect 2 units above From, at (100, 202, 0), and by 0.4 s it has settled
        // on From.
        __At(From + Vector3.up * 2, effect.transform.position);
        TestGame.Wait(0.4f);
        __At(From, effect.transform.position);
        __At(From + new Vector3(20, 0, 0), effect.transform.GetChild(2).position);

        // At 1.3 s in total every child is on To at zero scale; at 2.1 s the effect is inactive
        // under UIPool again.
        TestGame.Wait(0.9f);
        for (int i = 0; i < 3; i++)
        {
            __At(To, effect.transform.GetChild(i).position);
            __At(Vector3.zero, effect.transform.GetChild(i).localScale);
        }
        TestGame.Wait(0.8f);
        Assert.False(effect.activeSelf);
        Assert.Same(TestGame.Find("UIPool"), effect.transform.parent);

        // The pool hands back the same transform, and a second Fly resets child 2 to its starting
        // local position and full scale.
        Assert.Same(effect.transform, PoolManager.Pools["UIPool"].Spawn("HD_Fly"));
        fly.Fly(From, To);
        __At(new Vector3(20, 0, 0), effect.transform.GetChild(2).localPosition);
        __At(Vector3.one, effect.transform.GetChild(2).localScale);
    }

    [Fact]
    public void MoneyEffectFliesTheIconAndGoesBackToThePool()
    {
        TestGame.Start(data => { });
        GameObject icon = new GameObject("Money_Fly");
        icon.AddComponent<Money_FlyCtrl>().Fly(From, To);
        // Money_Fly is on From at 0.3 s, on To at zero scale by 0.8 s, and back in the pool by 2.1
        // s.
        TestGame.Wait(0.3f);
        __At(From, icon.transform.position);
        TestGame.Wait(0.5f);
        __At(To, icon.transform.position);
        __At(Vector3.zero, icon.transform.localScale);
        TestGame.Wait(1.3f);
        Assert.False(icon.activeSelf);
        Assert.Same(TestGame.Find("UIPool"), icon.transform.parent);
    }

    [Fact]
    public void MouseHandlePicksLayerEightOffUiAndReportsTheRelease()
    {
        TestGame.Start(data => { });
        MousePosHandle handle = (MousePosHandle)typeof(MainMono).GetField("m_mousePosHandle", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(TestGame.Find("GameScene").GetComponent<MainMono>());
        GameObject box = new GameObject("Box", typeof(BoxCollider));
        // The box spans 450 to 550 in x and 750 to 850 in y, so every press below lands on it.
        box.transform.position = new Vector3(500, 800, 10);
        box.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);

        // A press on a box off layer 8 starts no pick, and neither does a press over UI; neither
        // logs a release.
        __Tap(new Vector3(500, 800, 0), false);
        Assert.False(handle.GetIsPicking());
        box.layer = 8;
        __Tap(new Vector3(500, 800, 0), true);
        Assert.False(handle.GetIsPicking());
        Assert.DoesNotContain("抬起", TestGame.Log.ToString());

        Input.Press(new Vector3(520, 780, 0), false);
        EngineLoop.Frame();
        Assert.True(handle.GetIsPicking());
        // The release at (600, 900) lies outside the box, yet it is logged with the box and the
        // press point (520, 780).
        Input.Release(new Vector3(600, 900, 0));
        EngineLoop.Frame();
        Assert.False(handle.GetIsPicking());
        Assert.Contains("抬起：Box (520.0, 780.0, 0.0) (600.0, 900.0, 0.0)", TestGame.Log.ToString());
    }

    private static void __Tap(Vector3 position, bool onUI)
    {
        Input.Press(position, onUI);
        EngineLoop.Frame();
        Input.Release(position);
        EngineLoop.Frame();
    }

    private static void __At(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.z, actual.z, 2);
    }
}
