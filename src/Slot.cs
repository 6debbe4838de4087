using UnityEngine;

/// <summary>
/// Holds a slot's id, object and item name as set in the inspector. It has no behaviour of its own.
/// </summary>
public class Slot : MonoBehaviour
{
    public int slotID;

    public GameObject slot;

    public string itemName;

    // Use this for initialization
    void Start ()
    {
		
	}

    // Update is called once per frame
    void Update ()
    {
		
	}
}
