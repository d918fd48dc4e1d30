using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x0200003B RID: 59
public class Boids : MonoBehaviour
{
    // Token: 0x06000126 RID: 294 RVA: 0x00007BE0 File Offset: 0x00005DE0
    private void Start()
    {
        // The flock size is fixed here at start; nothing later adds or removes boids.
        for (int i = 0; i < this.initBoids; i++)
        {
            GameObject boidObject = UnityEngine.Object.Instantiate<GameObject>(this.prefab);
            if (this.overridePosition != null)
            {
                // With an override target, boids start within a sphere of radius 2 × sightRange
                // around it; otherwise they start within radius 10 of the world origin. Each gets
                // a random unit heading.
                this.boids.Add(new Boid(this.overridePosition.position + UnityEngine.Random.insideUnitSphere * this.sightRange * 2f, UnityEngine.Random.onUnitSphere, boidObject, i));
            }
            else
            {
                this.boids.Add(new Boid(UnityEngine.Random.insideUnitSphere * 10f, UnityEngine.Random.onUnitSphere, boidObject, i));
            }
            boidObject.transform.SetParent(base.transform);
        }
    }

    // Token: 0x06000127 RID: 295 RVA: 0x00007E70 File Offset: 0x00006070
    private void Update()
    {
        // Tuning is pushed into Boid's static fields every frame, so all flocks in a scene share
        // whichever component wrote last.
        Boid.ANXIETY = this.anxiety;
        Boid.PEERPRESSURE = this.pressure;
        Boid.SIGHTRANGE = this.sightRange;
        Boid.BANDWAGONING = this.bandwagoning;
        Boid.SPEED = this.speed;
        Boid.ROTSPEED = this.rotSpeed;
        // While an override transform is set, every boid steers toward it instead of the flock
        // centre.
        if (this.overridePosition != null)
        {
            Boid.GO = true;
            Boid.OVERRIDEHUNTER = this.overridePosition.position;
        }
        else
        {
            Boid.GO = false;
            Boid.OVERRIDEHUNTER = Vector3.zero;
        }
        for (int i = 0; i < this.boids.Count; i++)
        {
            // Boids update in list order, so later boids read positions and headings already
            // changed this frame.
            this.boids[i].Update(ref this.boids);
        }
    }

    // Token: 0x040000E2 RID: 226
    public List<Boid> boids = new List<Boid>(0);

    // Token: 0x040000E3 RID: 227
    public GameObject prefab;

    // Token: 0x040000E4 RID: 228
    public float anxiety = 0.1f;

    // Token: 0x040000E5 RID: 229
    public float pressure = 0.1f;

    // Token: 0x040000E6 RID: 230
    public float bandwagoning = 0.1f;

    // Token: 0x040000E7 RID: 231
    public float sightRange = 10f;

    // Token: 0x040000E8 RID: 232
    public float speed = 1f;

    // Token: 0x040000E9 RID: 233
    public float rotSpeed = 5f;

    // Token: 0x040000EA RID: 234
    public int initBoids = 40;

    // Token: 0x040000EB RID: 235
    public Transform overridePosition;
}
