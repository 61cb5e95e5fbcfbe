using System;
using UnityEngine;
using Xunit;

// Scenen byggs som exemplet bygger den: Player vid 0,0 med Animator och ManipulateGround,
// Ground med GroundMovement. Fälten har sina defaults: radius 5, strength 5, rayAcc 0.5.
public class ManipulateGroundTests
{
    private Animator anim;

    public ManipulateGroundTests(){
        Engine.NewScene();
        GameObject player = new GameObject("Player");
        anim = player.AddComponent<Animator>();
        player.AddComponent<ManipulateGround>();
    }

    private GameObject ground(float x, float y){
        GameObject obj = new GameObject("Ground " + x + "," + y);
        obj.tag = "Ground";
        obj.transform.position = new Vector2(x, y);
        obj.AddComponent<GroundMovement>();
        return obj;
    }

    // En pil per frame, 0.1 s per frame
    private void press(params KeyCode[] keys){
        foreach(KeyCode key in keys)
            Engine.RunFrame(0.1f, key);
    }

    // Tomma frames tills maxDelay (0.5 s) har gått ut
    private void waitOut(){
        for(int i = 0; i < 6; i++)
            Engine.RunFrame(0.1f);
    }

    private static void assertAt(GameObject obj, double x, double y){
        Assert.Equal(x, obj.transform.position.x, 3);
        Assert.Equal(y, obj.transform.position.y, 3);
    }

    [Fact]
    public void aimAndPushMovesGroundNearTheHitByFallingStrength(){
        GameObject near = ground(3, 0); // the probe hits at 2.5,0, within rayAcc of it
        GameObject side = ground(3.5f, -1);
        GameObject far = ground(6, 5);

        press(KeyCode.RightArrow, KeyCode.UpArrow);
        assertAt(near, 3, 0);
        waitOut();

        assertAt(near, 3, 5 * (1 - 0.5 / 5));
        assertAt(side, 3.5, -1 + 5 * (1 - Math.Sqrt(2) / 5));
        assertAt(far, 6, 5);
        Assert.Equal(new[] { "MagicUp", "MagicUp" }, anim.triggers);
    }

    [Fact]
    public void leftPushPlaysMagicInTowardThePlayerAndMagicOutAway(){
        GameObject tile = ground(3, 0);

        press(KeyCode.RightArrow, KeyCode.LeftArrow); // pulled in to -1.5,0
        waitOut();
        press(KeyCode.LeftArrow, KeyCode.LeftArrow); // hit at -1,0, pushed away
        waitOut();

        assertAt(tile, -6, 0);
        Assert.Equal(new[] { "MagicIn", "MagicOut" }, anim.triggers);
    }

    [Fact]
    public void sidewaysAimOverAGapDropsDownAndPushes(){
        GameObject below = ground(-10, -3); // the probe stops at -10,0 and hits at -10,-2.5

        press(KeyCode.LeftArrow, KeyCode.RightArrow);
        waitOut();

        assertAt(below, -10 + 5 * (1 - 0.5 / 5), -3);
        Assert.Equal(new[] { "MagicIn" }, anim.triggers);
    }

    [Fact]
    public void loneArrowIsThrownAwayWhenTheWindowRunsOut(){
        GameObject near = ground(3, 0);

        press(KeyCode.LeftArrow);
        waitOut();
        assertAt(near, 3, 0);

        press(KeyCode.RightArrow, KeyCode.UpArrow);
        waitOut();
        assertAt(near, 3, 4.5);
    }

    [Fact]
    public void aimThatMeetsNoGroundMovesNothing(){
        GameObject beyond = ground(0, 11); // the probe ends at 0,10, more than rayAcc from it

        press(KeyCode.UpArrow, KeyCode.RightArrow);
        waitOut();

        assertAt(beyond, 0, 11);
        Assert.Empty(anim.triggers);
    }

    [Fact]
    public void thirdArrowCastsNothingAndClearsTheSequence(){
        GameObject near = ground(3, 0);

        press(KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow);
        waitOut();
        assertAt(near, 3, 0);
        Assert.Empty(anim.triggers);

        press(KeyCode.RightArrow, KeyCode.UpArrow);
        waitOut();
        assertAt(near, 3, 4.5);
    }
}
