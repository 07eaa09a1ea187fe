/*
 * Turns the skybox material's _Rotation by Speed per second of frame time, wrapping the value back
 * into 0 to 360.
 */
using UnityEngine;

public class SkyboxLayerCloud : MonoBehaviour {

    public Skybox Skybox;
    public float Speed = 1.0f;

    // Update is called once per frame
    void Update () {

        float rotation = Skybox.material.GetFloat("_Rotation");
        rotation += Speed * Time.deltaTime;

        if (rotation > 360)
        {
            rotation -= 360;
        }

        if (rotation < 0)
        {
            rotation += 360;
        }

        Skybox.material.SetFloat("_Rotation", rotation);
    }
}
