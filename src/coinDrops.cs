/*
 * Shows a coin sprite for one second, then hides it and plays the particle system. The object is
 * destroyed once the particles have died out.
 */
using UnityEngine;

public class coinDrops : MonoBehaviour {
    private ParticleSystem ps;
    private SpriteRenderer sr;
    private bool particleStarted;

	// Use this for initialization
	void Start () {
        ps = GetComponent<ParticleSystem>();
        sr = GetComponent<SpriteRenderer>();

        Invoke("PlayEffect", 1.0f);
	}

    // Update is called once per frame
    void Update () {
		// particleStarted keeps the object alive during the first second, before Play is called,
		// when IsAlive is already false.
		if (particleStarted && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
	}

    private void PlayEffect ()
    {
        sr.enabled = false;
        ps.Play();
        particleStarted = true;
    }
}
