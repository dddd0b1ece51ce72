using UnityEngine;


/// <summary>
/// Only stores an enemy object assigned in the Inspector.
/// </summary>
public class enemytrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject enemy;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
