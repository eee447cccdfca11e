using UnityEngine;

/// <summary>
/// No fields or logic, so attaching this changes nothing.
/// </summary>
public class CoinSystem : MonoBehaviour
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
