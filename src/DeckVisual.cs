using UnityEngine;

/// <summary>
/// Both Unity messages have empty bodies, so this component adds no per-frame work.
/// </summary>
public class DeckVisual : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
