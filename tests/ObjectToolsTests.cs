/*
 * Tests small object tools and extensions: the explosion demo reactivator, SetActive,
 * DontDestroyOnLoad, JsonHelper, the Then task continuation, and transform pose and look-rotation
 * helpers.
 */
using System.Threading.Tasks;
using BranoTia.Extensions;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ObjectToolsTests : TestBase
{
    [Fact]
    public void ExplosionDemoReactivatorRestartsItsChildrenRepeatedly()
    {
        var child = Make<MessageReceiver>();
        // The receiver is parented under the reactivator during setup, so it counts the enables
        // the reactivator causes.
        var re = Make<ExplosionDemoReactivator>(e => { e.TimeDelayToReactivate = 1f; child.transform.SetParent(e.transform); });
        Engine.Frame();
        // The child's enable count rises from 3 after the first frame to 5 once the 1 s delay has
        // passed, and the reactivator itself stays active.
        Assert.Equal(3, child.enables);
        Engine.Run(1.05f);
        Assert.Equal(5, child.enables);
        Assert.True(re.gameObject.activeSelf);
    }

    [Fact]
    public void SetActiveTogglesItsObjectStartingWithShow()
    {
        var obj = new GameObject("obj");
        obj.SetActive(false);
        var s = Make<SetActive>(c => c.obj = obj);
        // The first call shows the hidden object and the second hides it again.
        s.ActivateObject();
        Assert.True(obj.activeSelf);
        s.ActivateObject();
        Assert.False(obj.activeSelf);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsItsObjectThroughASceneLoad()
    {
        // Scenes are registered by build index, and "keep" must still exist after scene 1 replaces
        // scene 0.
        Engine.AddScene(0, "A", () => new GameObject("keep").AddComponent<DontDestroyOnLoad>());
        Engine.AddScene(1, "B", () => new GameObject("b"));
        SceneManager.LoadScene(0);
        Engine.Frame();
        SceneManager.LoadScene(1);
        Engine.Frame();
        Assert.Equal("B", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("keep"));
    }

    [Fact]
    public void JsonHelperRoundTripsATopLevelArray()
    {
        var json = JsonHelper.ToJson(new[] { new Vector3(1, 2, 3), Vector3.up });
        // JsonUtility cannot write a top-level array, so the items are wrapped in an object under
        // "Items" and read back the same way.
        Assert.StartsWith("{\"Items\":[", json);
        Assert.Equal(new[] { new Vector3(1, 2, 3), Vector3.up }, JsonHelper.FromJson<Vector3>(json));
    }

    [Fact]
    public async Task ThenRunsAfterTheTaskAndNotAfterAFault()
    {
        int ran = 0;
        Assert.Equal(3, await Task.FromResult(2).Then(v => v + 1));
        // A faulted task passes its exception through, and the continuation never runs.
        await Assert.ThrowsAsync<System.InvalidOperationException>(() => Task.FromException(new System.InvalidOperationException()).Then(() => ran++));
        Assert.Equal(0, ran);
    }

    [Fact]
    public void TransformExtensionsPoseAndFlattenedLookRotation()
    {
        var t = new GameObject("t").transform;
        t.SetPose(new Pose(new Vector3(0, 5, 0), Quaternion.identity));
        Assert.True(new Vector3(0, 5, 0) == t.position);
        var flat = t.GetLookRotation(new Vector3(10, 0, 0), new Vector3(1, 0, 1));
        // The rotation turns forward onto +x, the direction to the target.
        Assert.True(Vector3.right == flat * Vector3.forward);
    }
}
