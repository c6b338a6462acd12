/*
 * Colours a terminal's two indicator lights by setting their emission colour. The left light is
 * changed on a Material asset referenced directly. The right light is changed on the material of
 * RightLight's MeshRenderer, which is fetched in Start, so SetRightLight needs Start to have run.
 */
using UnityEngine;

public class TerminalController : MonoBehaviour
{
    /// <summary>
    /// Changing this Material changes every renderer that uses it.
    /// </summary>
    public Material LeftLight;
    public GameObject RightLight;

    Material leftLightMat;
    Material rightLightMat;

    // Start is called before the first frame update
    void Start()
    {
        // Renderer.material gives this renderer its own material copy, so only this light changes.
        rightLightMat = RightLight.GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLeftLight(Color color)
    {
        LeftLight.SetColor("_EmissionColor", color);
    }

    public void SetRightLight(Color color)
    {
        rightLightMat.SetColor("_EmissionColor", color);
    }

    /// <summary>
    /// Sets both lights, left and right, to grey.
    /// </summary>
    public void TurnOffLeftLights()
    {
        LeftLight.SetColor("_EmissionColor", Color.gray);
        rightLightMat.SetColor("_EmissionColor", Color.gray);
    }
}
