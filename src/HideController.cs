/*
 * Fades a renderer to the Alpha value while the player is inside the trigger and restores full
 * opacity on exit, keeping the colour's RGB unchanged.
 */
using UnityEngine;

public class HideController : MonoBehaviour
{
    public float Alpha;
    public Renderer ObjectToHide;

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
            ObjectToHide.material.color = new Color(ObjectToHide.material.color.r, ObjectToHide.material.color.g, ObjectToHide.material.color.b, Alpha);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            ObjectToHide.material.color = new Color(ObjectToHide.material.color.r, ObjectToHide.material.color.g, ObjectToHide.material.color.b, 1);
    }
}
