using UnityEngine;

/// <summary>
/// This class has the same name as the nested ShapeManager.ShapeNumbers enum.
/// </summary>
public class ShapeNumbers : MonoBehaviour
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
