using UnityEngine;
using Xunit;

public class Issue4Tests
{
    [Fact]
    public void GameScriptsRunFrameByFrame()
    {
        Play.AtMenu();
        GameObject sky = new GameObject("Sky");
        SkyboxLayerCloud cloud = sky.AddComponent<SkyboxLayerCloud>();
        cloud.Skybox = sky.AddComponent<Skybox>();
        cloud.Skybox.material = new Material();
        cloud.Speed = 100;
        Play.Run("wait 3.7");
        Assert.InRange(cloud.Skybox.material.GetFloat("_Rotation"), 9f, 11f);

        // The runner rests on the start road: its body lands on the Ground box and stays there.
        Assert.Equal(1f, MainCharacter._this.transform.position.y, 2);
    }
}
