/*
 * Checks which argument a callback trigger sends, and how a newer difficulty object replaces the
 * old one.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CallbackAndDifficultyTests : TestBase
{
    [Fact]
    public void CallbackTriggerSendsTheFirstSetParameterOnly()
    {
        var r = Make<MessageReceiver>();
        var other = new GameObject("param");
        CallbackTrigger.ProcessCallbacks(new List<CallbackTrigger>
        {
            new CallbackTrigger { targetBehavior = r, callbackMethod = "Receive", gameObjectParameter = other, stringParameter = "ignored" },
            new CallbackTrigger { targetBehavior = r, callbackMethod = "Receive", floatParameter = "2.5", intParameter = "7" },
            new CallbackTrigger { targetBehavior = r, callbackMethod = "Receive", useGameObject = false, intParameter = "7" },
            new CallbackTrigger { targetBehavior = r, callbackMethod = "Ping" },
        });
        // In the expected list the GameObject wins over the string and the float wins over the
        // int. With useGameObject off, the int goes through, and a trigger with no parameter
        // reaches Ping.
        Assert.Equal(new object[] { other, 2.5f, 7, "ping" }, r.received);
    }

    [Fact]
    public void NewerDifficultyObjectKeepsTheChosenLevelAndReplacesTheOld()
    {
        var first = Make<GameDifficulty>();
        first.SetGameDifficulty(GameDifficulty.DifficultyLevels.WTF);
        Assert.Equal(4f, GameDifficulty.modifiedDifficulty);
        var second = Make<GameDifficulty>();
        Engine.Frame();
        // After one frame the first object is expected to be destroyed, so it tests false.
        Assert.False(first);
        Assert.Same(second, GameDifficulty.instance);
        second.SetGameDifficulty(1);
        Assert.Equal(0.25f, GameDifficulty.modifiedDifficulty);
        // 9 is beyond the defined levels, yet 1 is still expected.
        second.SetGameDifficulty(9);
        Assert.Equal(1f, GameDifficulty.modifiedDifficulty);
    }
}
