using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component has no behaviour; the Start and Update methods are empty.
/// </summary>
public class CheckerCard : MonoBehaviour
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
