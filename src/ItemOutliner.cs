/*
 * Gives a hovered object an outline shader only when the object named "Player" is within 4 units,
 * and restores "Toon/Lit" when the mouse leaves.
 */
using UnityEngine;

public class ItemOutliner : MonoBehaviour
{
    public GameObject Target;

    void Start()
    {
        Target = GameObject.Find("Player");
    }

    void OnMouseEnter()
    {

        if (Vector3.Distance(transform.position, Target.transform.position) < 4)
        {
            gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Toon/Lit Outline");
        }      
        Debug.Log("F@#% You!");
    }

    void OnMouseExit()
    {
        gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Toon/Lit");
        Debug.Log("F@#% You! Too!!!");
    }
}
