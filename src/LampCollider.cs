/*
 * Halves the intensity of this object's Light when a collider enters its trigger and restores the
 * intensity read at Start when one leaves.
 */
using UnityEngine;

/// <summary>
/// Klasa odpowiedzialna za spadek oświetlenia dla lampki.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class LampCollider : MonoBehaviour
{
    float defaultIntensity;

    private void Start()
    {
        defaultIntensity = GetComponent<Light>().intensity;
    }

    private void OnTriggerEnter(Collider other)
    {
        GetComponent<Light>().intensity /= 2;
    }

    private void OnTriggerExit(Collider other)
    {
        GetComponent<Light>().intensity = defaultIntensity;
    }
}
