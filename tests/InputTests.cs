/*
 * Checks input-driven components by setting fake buttons, axes and keys on Input and stepping
 * frames: InputController's static held, pressed and released flags, an axis trigger's down and up
 * events, and a DestroyEffect that the X key removes.
 */
using UnityEngine;
using Xunit;

public class InputTests : TestBase
{
    [Fact]
    public void InputControllerKeepsThisFramesSticksAndButtons()
    {
        Make<InputController>();
        Input.SetButton("Button1", true);
        Input.SetAxis("Horizontal", 0.5f);
        Input.SetKey(KeyCode.RightCommand, true);
        // Down flags last one frame: button1Down is true on the press frame and false on the next
        // while button1 stays held. RightCommand counts as the ctrl button.
        Engine.Frame();
        Assert.True(InputController.button1Down && InputController.button1 && InputController.ctrlButtonDown);
        Assert.Equal(0.5f, InputController.leftHorizontalAxis);
        Engine.Frame();
        Assert.False(InputController.button1Down);
        Assert.True(InputController.button1);
        Input.SetButton("Button1", false);
        Input.SetButton("Cancel", true);
        Engine.Frame();
        Assert.True(InputController.button1Up && InputController.cancelButtonDown);
        Assert.False(InputController.button1);
    }

    [Fact]
    public void AxisEventTriggerFiresOnPressAndRelease()
    {
        int down = 0, up = 0;
        Make<InputAxisEventTrigger>(t => { t.onButtonDown.AddListener(() => down++); t.onButtonUp.AddListener(() => up++); });
        Input.SetButton("Fire1", true);
        Engine.Run(0.1f);
        Input.SetButton("Fire1", false);
        Engine.Run(0.1f);
        Assert.Equal(1, down);
        Assert.Equal(1, up);
    }

    [Fact]
    public void DestroyEffectGoesWhenXIsPressed()
    {
        var effect = Make<DestroyEffect>();
        Engine.Run(0.1f);
        Assert.True(effect != null);
        Input.SetKey(KeyCode.X, true);
        Engine.Frame();
        Assert.True(effect == null);
    }
}
