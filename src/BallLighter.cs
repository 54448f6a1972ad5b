/*
 * A point light on a ball flashes briefly when the ball starts and again on each collision, and
 * the ball removes itself from the PlayerController and is destroyed after MaxCounter flashes or
 * MaxLifeTime seconds, whichever comes first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Light))]
public class BallLighter : MonoBehaviour {
    [HideInInspector]
    public byte Index;
    public byte MaxCounter;
    public float MaxLifeTime;

    private Light ballLight;
    private byte counter = 0;

    // Use this for initialization
    void Start () {
        ballLight = GetComponent<Light>();
        StartCoroutine(LightOff(0.35f));

        StartCoroutine(CheckBallLife(MaxLifeTime));
    }

    void OnCollisionEnter(Collision collision) {
        // Range 0 is the "off" state, so a hit while the light is still lit neither resets it nor
        // starts a second LightOff timer.
        if (ballLight.range == 0) {
            ballLight.range = 8;
            StartCoroutine(LightOff(0.55f));
        }
    }

    IEnumerator LightOff(float Seconds) {
        yield return new WaitForSeconds(Seconds);

        ballLight.range = 0;
        // The start flash counts too: with MaxCounter 3, the start flash and two lit collisions
        // bring counter to 3 and remove the ball.
        counter++;
        if (counter >= MaxCounter) {
            (FindObjectOfType(typeof(PlayerController)) as PlayerController).RemoveBall(Index);
            Destroy(this.gameObject);
        }
    }

    IEnumerator CheckBallLife(float Seconds) {
        yield return new WaitForSeconds(Seconds);

        (FindObjectOfType(typeof(PlayerController)) as PlayerController).RemoveBall(Index);
        Destroy(this.gameObject);
    }
}
