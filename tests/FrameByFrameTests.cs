using UnityEngine;
using Xunit;

public class FrameByFrameTests
{
    [Fact]
    public void GameScriptsRunFrameByFrame()
    {
        Play.AtMenu();
        // The sky's clouds on the main camera turn frame by frame.
        SkyboxLayerCloud cloud = Camera.main.GetComponent<SkyboxLayerCloud>();
        float before = cloud.Skybox.material.GetFloat("_Rotation");
        Play.Run("wait 3.7");
        Assert.InRange(cloud.Skybox.material.GetFloat("_Rotation") - before, 3.6f * cloud.Speed, 3.8f * cloud.Speed);

        // The runner rests on the start road: its body lands on the Ground box and stays there.
        Assert.Equal(1f, MainCharacter._this.transform.position.y, 2);
    }
}
