using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000060 RID: 96
public class Boid
{
    // Token: 0x0600024F RID: 591 RVA: 0x00009D41 File Offset: 0x00007F41
	public Boid(Vector3 initialPos, Vector3 initialHeading, GameObject pairing, int ID)
    {
        this.position = initialPos;
        this.heading = initialHeading;
        this.pairedInstance = pairing;
        this.boidID = ID;
    }

    // Token: 0x06000250 RID: 592 RVA: 0x00009D7C File Offset: 0x00007F7C
    public void Update(ref List<Boid> boids)
    {
        // Each call moves SPEED units, with no time scaling.
        this.position += this.heading * Boid.SPEED;
        this.pairedInstance.transform.position = this.position;
        // The model's forward eases toward the heading. With ROTSPEED 5 and a 0.02 fixed step, it
        // closes 0.1 of the gap per call.
        this.pairedInstance.transform.forward = Vector3.Lerp(this.pairedInstance.transform.forward, this.heading, Boid.ROTSPEED * Time.fixedDeltaTime);
        Vector3 flockCentre = Vector3.zero;
        for (int i = 0; i < boids.Count; i++)
        {
            // Skips itself by ID, so IDs must be unique within the list.
            if (boids[i].boidID != this.boidID)
            {
                // The centre sum includes every other boid, whether or not it is in sight range.
                flockCentre += boids[i].position;
                if (Vector3.Distance(this.position, boids[i].position) < Boid.SIGHTRANGE)
                {
                    // Only neighbours in range and not well behind count: a dot product above -0.2
                    // is roughly within 101° of the heading.
                    if (Vector3.Dot(this.heading, (boids[i].position - this.position).normalized) > -0.2f)
                    {
                        // Align with the neighbour, then turn away from it. Neighbours apply one
                        // after another, so list order affects the result.
                        this.heading = Vector3.Slerp(this.heading, boids[i].heading, Boid.PEERPRESSURE);
                        this.heading = Vector3.Slerp(this.heading, (this.position - boids[i].position).normalized, Boid.ANXIETY);
                    }
                }
            }
        }
        if (Boid.GO)
        {
            // The override target takes priority, and the flock centre is ignored while GO is set.
            this.heading = Vector3.Slerp(this.heading, (Boid.OVERRIDEHUNTER - this.position).normalized, Boid.BANDWAGONING);
        }
        else if (boids.Count > 1)
        {
            // The sum of the others' positions is divided by their count, the list less this boid.
            flockCentre /= boids.Count - 1;
            this.heading = Vector3.Slerp(this.heading, (flockCentre - this.position).normalized, Boid.BANDWAGONING);
        }
    }

    // Token: 0x040001B6 RID: 438
    public static float SIGHTRANGE = 10f;

    // Token: 0x040001B7 RID: 439
    public static float PEERPRESSURE = 0.1f;

    // Token: 0x040001B8 RID: 440
    public static float ANXIETY = 0.05f;

    // Token: 0x040001B9 RID: 441
    public static float BANDWAGONING = 0.05f;

    // Token: 0x040001BA RID: 442
    public static float SPEED = 1f;

    // Token: 0x040001BB RID: 443
    public static float ROTSPEED = 5f;

    // Token: 0x040001BC RID: 444
    public static Vector3 OVERRIDEHUNTER;

    // Token: 0x040001BD RID: 445
    public static bool GO;

    // Token: 0x040001BE RID: 446
    private int boidID;

    // Token: 0x040001BF RID: 447
    public Vector3 position;

    // Token: 0x040001C0 RID: 448
    public Vector3 heading;

    // Token: 0x040001C1 RID: 449
    public GameObject pairedInstance;
}
