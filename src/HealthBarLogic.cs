using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bar fill mirrors Value every frame.
/// </summary>
public class HealthBarLogic : MonoBehaviour
{
    public Image Bar;

    [SerializeField]
    [Range(0f,1f)]
    public float Value;
   
    public static HealthBarLogic Instance;

    // Start is called before the first frame update
    void Start()
    {
        // The first instance to run Start claims Instance; later ones never replace it.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        Bar.fillAmount = Value;
    }
}
