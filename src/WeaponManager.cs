using UnityEngine;

/// <summary>
/// Contains no logic yet.
/// </summary>
public class WeaponManager : MonoBehaviour
{


    // Use this for initialization
    void Start ()
    {

    }

    void Update ()
    {

    }
}
