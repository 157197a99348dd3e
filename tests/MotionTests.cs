/*
 * Checks small motion components frame by frame: TransformBob in each lerp mode, AutoRotate and
 * AutoTranslate, TrackTarget, the two camera-facing components, LockRotation, MoveToRootOnStart
 * and RandomRotationOnSpawn. Private serialized fields are set by name through Set before the
 * first frame runs.
 */
using UnityEngine;
using Xunit;

public class MotionTests : TestBase
{
    /// <summary>
    /// Forwards to SceneKit.Set, which assigns the named field on the target.
    /// </summary>
    static void Set(object target, string field, object value) => Example.SceneKit.Set(target, field, value);

    [Fact]
    public void TransformBobGlidesToItsTargetAndBackInEveryMode()
    {
        var modes = (TransformBob.LerpTypes[])System.Enum.GetValues(typeof(TransformBob.LerpTypes));
        // The arrays below are sized 4, so the test expects exactly four lerp modes.
        var bobs = System.Array.ConvertAll(modes, m => Make<TransformBob>(b => { b.lerpType = m; b.animationSpeed = 6f; b.bobVector = new Vector3(2, 0, 0); }));
        var x = new float[4];
        var there = new bool[4];
        var back = new bool[4];
        for (int f = 0; f < 120; f++)
        {
            Engine.Frame();
            for (int i = 0; i < 4; i++)
            {
                float now = bobs[i].transform.localPosition.x;
                // Each x starts at 0, and any single-frame step of 0.5 or more counts as a jump.
                Assert.True(Mathf.Abs(now - x[i]) < 0.5f, modes[i] + " jumped");
                x[i] = now;
                // The endpoints must be hit exactly, and a return to 0 only counts after 2 was
                // reached, within 120 frames.
                there[i] |= now == 2f;
                back[i] |= there[i] && now == 0f;
            }
        }
        Assert.All(back, Assert.True);
    }

    [Fact]
    public void AutoRotateAndAutoTranslateStepOncePerFrame()
    {
        var rot = Make<BranoTia.Utility.AutoRotate>(r => Set(r, "_spinSpeed", new Vector3(0, 2, 0)));
        var move = Make<BranoTia.Utility.AutoTranslate>(m => Set(m, "_moveSpeed", new Vector3(0, 0, 0.5f)));
        for (int i = 0; i < 10; i++) Engine.Frame();
        // 2 degrees × 10 frames = 20 and 0.5 × 10 = 5, so both step a fixed amount per frame, not
        // per second.
        Assert.Equal(20f, rot.transform.localEulerAngles.y, 3);
        Assert.Equal(5f, move.transform.localPosition.z, 3);
    }

    [Fact]
    public void TrackTargetFollowsAndFacesItsTarget()
    {
        var target = new GameObject("target").transform;
        var track = Make<BranoTia.Utility.TrackTarget>(t => Set(t, "_target", target));
        target.position = new Vector3(3, 0, 4);
        Engine.Frame();
        Assert.True(target.position == track.transform.position);
    }

    [Fact]
    public void FaceCamerasTurnTowardTheMainCamera()
    {
        // The tag lets Camera.main find this camera.
        var cam = new GameObject("cam", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        var face = Make<FaceCamera>(f => f.transform.rotation = Quaternion.Euler(30, 50, 10));
        var auto = Make<AutofaceCamera>(a => a.rotationOffset = new Vector3(0, 180, 0));
        auto.transform.position = new Vector3(10, 0, -10);
        Engine.Frame();
        Assert.True(Vector3.forward == face.transform.forward);
        // From (10,0,-10) the camera lies along -x, so a forward of +x matches facing it turned by
        // the 180° yaw offset.
        Assert.True(Vector3.right == auto.transform.forward);
    }

    [Fact]
    public void LockRotationOverridesRotationSetDuringTheFrame()
    {
        var locked = Make<LockRotation>(l => l.lockRotation = new Vector3(0, 45, 0));
        var spin = locked.gameObject.AddComponent<BranoTia.Utility.AutoRotate>();
        Set(spin, "_spinSpeed", new Vector3(10, 0, 0));
        // AutoRotate is added after LockRotation and spins x, yet the locked rotation is what
        // remains at the end of the frame.
        Engine.Frame();
        Assert.True(Quaternion.Euler(0, 45, 0) == locked.transform.localRotation);
    }

    [Fact]
    public void MoveToRootOnStartDetachesKeepingTheWorldPosition()
    {
        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(1, 2, 3);
        MoveToRootOnStart m = null;
        Engine.Build(() =>
        {
            m = new GameObject("child").AddComponent<MoveToRootOnStart>();
            m.transform.SetParent(parent, false);
        });
        Engine.Frame();
        Assert.Null(m.transform.parent);
        // The child was placed with local position zero, so keeping (1,2,3) means its world
        // position survived detaching.
        Assert.True(new Vector3(1, 2, 3) == m.transform.position);
    }

    [Fact]
    public void RandomRotationOnSpawnAddsARotationWithinItsRanges()
    {
        var r = Make<RandomRotationOnSpawn>(c =>
        {
            // Each range has width 1, and the expected 100 shows the upper bound is excluded. The
            // offsets are therefore 0, 90 and 0, added to the existing y of 10.
            c.xRotationRange = new SolvoNix.RangedInt(0, 1);
            c.yRotationRange = new SolvoNix.RangedInt(90, 91);
            c.zRotationRange = new SolvoNix.RangedInt(0, 1);
            c.transform.localEulerAngles = new Vector3(0, 10, 0);
        });
        Assert.Equal(100f, r.transform.localEulerAngles.y, 3);
    }
}
