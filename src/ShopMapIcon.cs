using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour; attaching it changes nothing.
/// </summary>
public class ShopMapIcon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
