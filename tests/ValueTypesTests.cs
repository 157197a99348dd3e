/*
 * Tests BranoTia.Utility's ranged and random value types. It checks how each clamps or rounds,
 * whether values survive instantiation, and what the random types hold before and after a pick.
 */
using BranoTia.Utility;
using UnityEngine;
using Xunit;

public class ValueTypesTests : TestBase
{
    [Fact]
    public void RangedIntClampsItsValueAndRoundsItsPercent()
    {
        // Here 3 in 0 to 10 is 0.3. Setting 12 clamps to 10, and a percent of 0.26 gives 2.6,
        // which rounds to 3.
        var r = new RangedInt(0, 10, 3);
        Assert.Equal(0.3f, r.Percent, 5);
        r.Value = 12;
        Assert.Equal(10, (int)r);
        r.Percent = 0.26f;
        Assert.Equal(3, r.Value);
    }

    [Fact]
    public void RangedFloatClampsItsValueButNotItsPercent()
    {
        var r = new RangedFloat(10f, 20f, 15f);
        Assert.Equal(0.5f, r.Percent);
        r.Value = 5f;
        Assert.Equal(10f, (float)r);
        // Percent is not clamped: 1.5 across 10 to 20 gives 10 + 1.5 × 10 = 25.
        r.Percent = 1.5f;
        Assert.Equal(25f, r.Value);
    }

    class Ranges : MonoBehaviour { public RangedFloat f; public RangedInt i; }

    [Fact]
    public void RangedValuesKeepTheirValueInALoadedObject()
    {
        var prefab = Engine.Prefab("Ranges", g => { var r = g.AddComponent<Ranges>(); r.f = new RangedFloat(2f, 8f, 4f); r.i = new RangedInt(2, 8, 4); });
        var loaded = Object.Instantiate(prefab).GetComponent<Ranges>();
        Assert.Equal((4f, 4), (loaded.f.Value, loaded.i.Value));
    }

    [Fact]
    public void RandomPicksStayInRangeAndAreKeptUntilTheNextPick()
    {
        var i = new RandomInt(1, 3);
        var f = new RandomFloat(2f, 4f);
        for (int n = 0; n < 50; n++)
        {
            int pick = i.Pick();
            // RandomInt(1, 3) must give only 1 or 2, so its upper bound is excluded; the cast
            // returns the last pick.
            Assert.InRange(pick, 1, 2);
            Assert.Equal(pick, (int)i);
            Assert.InRange(f.Pick(), 2f, 4f);
        }
        // A RandomFloat that has never been picked casts to negative infinity.
        Assert.Equal(float.NegativeInfinity, (float)new RandomFloat(0f, 1f));
    }
}
