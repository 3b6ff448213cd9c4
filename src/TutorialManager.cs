using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's items: tierOfZero 0.1, 1, 2, 0.01; tierOfOne 1.1, 2.1; tierOfTwo 1.11, 2.11; and
/// foodOfImages for 1.1, 2.1, 1.11, 2.11.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public List<GameObject> tierOfZero;
    public List<GameObject> tierOfOne;
    public List<GameObject> tierOfTwo;
    public List<Sprite> foodOfImages;
}
