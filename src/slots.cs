using UnityEngine;

/// <summary>
/// Holds two integers only; it has no behaviour of its own.
/// </summary>
public class slots : MonoBehaviour
{
    public int cid;
    public int rid;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
