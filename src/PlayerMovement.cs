using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    PosLayer playerPosLayer = PosLayer.middle;

    Vector3 layerPos;

    float moveLayerDisplacement = 3f;
    float moveLayerSpeed = 5f;

    float startX = 2.5f;

    Color col;
    public Color backColor;
    public Color middleColor;
    public Color frontColor;

    Color[] LayerColors;

    Material mat;

    // Start is called before the first frame update
    void Start()
    {
        //initialize
        layerPos = new Vector3(5.5f, 1f, 1.5f);


        // Entries follow PosLayer order, so the enum value indexes the array directly.
        LayerColors = new Color[3];
        LayerColors[0] = backColor; LayerColors[1] = middleColor; LayerColors[2] = frontColor;

        //set a color that will be used for the lerp
        GetComponent<MeshRenderer>().material.SetColor("_Color", Color.white);
        //get the material from meshrenderer
        mat = gameObject.GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Legacy Input is read directly, not through InputManager, so W and S move every object
        // with this script. W goes toward back, S toward front.
        if (Input.GetKeyDown(KeyCode.W))
        {
            //back
            playerPosLayer -= 1;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            //front
            playerPosLayer += 1;
        }

        //check for movement max or mins
        CheckPosLayer();

        //lerp the position
        layerPos = GetPosFromLayer(playerPosLayer);
        // GetPosFromLayer gives x = 2.5 + 3 * layer (2.5, 5.5, 8.5) and also sets col, so it must
        // run before the color fade. Lerping by 5 * deltaTime closes about 8% of the gap per frame
        // at 60 fps.
        transform.position = Vector3.Lerp(transform.position, layerPos, moveLayerSpeed * Time.deltaTime);
        
        //lerp the color
        mat.SetColor("_Color", Color.Lerp(mat.color, col, 0.3f));
        
    }

    //function to get a position in a specific layer in order to move from a level to another
    Vector3 GetPosFromLayer(PosLayer layer)
    {
        //this float set the player to the square at diffent Z position
        float x = startX + moveLayerDisplacement * ((int)playerPosLayer);
        //get color from enum
        col = LayerColors[(int)playerPosLayer];

        Debug.Log((int)playerPosLayer);

        //set a new pos
        return new Vector3(x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Clamps to back..front; must run before the layer indexes the three-entry LayerColors.
    /// </summary>
    void CheckPosLayer()
    {
        if ((int)playerPosLayer > 2)
        {
            playerPosLayer = PosLayer.front;
        }
        else if ((int)playerPosLayer < 0)
        {
            playerPosLayer = PosLayer.back;
        }

    }

}
