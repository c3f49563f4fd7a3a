/*
 * Only exposes itself through a static Instance set in Awake.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

    public static DataManager Instance;
    

    private void Awake()
    {
        Instance = this;
    }

    
}
