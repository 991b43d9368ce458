/*
 * Starts inactive on Awake and then shows either the full dull overlay or exactly one of four
 * shadow objects; ShowAllDull leaves any visible shadow on, and RemoveShadow destroys the whole
 * object.
 */
using UnityEngine;

public class DullScreen : MonoBehaviour
{
    public GameObject AllDull;
    public GameObject[] _shadows = new GameObject[4];

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void ShowDull(int num)
    {
        AllDull.SetActive(false);
        HideShadows();

        // num must be 0 to 3, or indexing throws.
        _shadows[num].SetActive(true);
    }
    
    public void ShowAllDull()
    {
        AllDull.SetActive(true);
    }

    private void HideShadows()
    {
        AllDull.SetActive(false);
        
        // Loops a fixed four times, so all four slots must be assigned.
        for (int i = 0; i < 4; i++)
        {
            _shadows[i].SetActive(false);
        }
    }

    public void ShowShootShadow()
    {
        HideShadows();
        _shadows[3].SetActive(true);
    }

    public void RemoveShadow()
    {
        Destroy(gameObject);
    }
}
