using UnityEngine;

/// <summary>
/// Manager base: Instance is the object of type T in the loaded scenes, found on first use and kept
/// until it is destroyed (a scene reload), then found again.
/// </summary>
public class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance reads as null through UnityEngine.Object's equality.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>();
            }
            return s_Instance;
        }
    }
}
