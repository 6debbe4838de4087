/*
 * When a collider with ColliderTag enters, CurrentScene is hidden, DeactivatedScene is shown, and
 * that object is moved to teleportationZone's position.
 */
using UnityEngine;

public class SwithcSceneTrigger : MonoBehaviour
{
    public string ColliderTag;
    public GameObject CurrentScene;
    public GameObject DeactivatedScene;

    public Transform teleportationZone;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == ColliderTag)
        {
            CurrentScene.SetActive(false);
            DeactivatedScene.SetActive(true);
            col.gameObject.transform.position = teleportationZone.position;
        }
    }
}
