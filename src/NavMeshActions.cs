/*
 * Wraps a NavMeshAgent with helpers that pick random navmesh points near a position, snap
 * positions onto the navmesh, detect arrival at the end of a path, and build a path toward a
 * destination.
 */
using UnityEngine;
using Random=UnityEngine.Random;

using UnityEngine.AI;

public class NavMeshActions : MonoBehaviour
{
    bool hasPath;
    public float pathEndThreshold = 0.1f;
    public float randomizeRadius = 5;
    public NavMeshAgent agent;
    public void Start()
    {
    }

    /// <summary>
    /// Samples within radius of a random point in a sphere around this object, using area mask 1;
    /// returns Vector3.zero when no point is found.
    /// </summary>
    public Vector3 RandomNavmeshLocation(float radius)
    {
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += transform.position;
        NavMeshHit hit;
        Vector3 finalPosition = Vector3.zero;
        if (NavMesh.SamplePosition(randomDirection, out hit, radius, 1))
        {
            finalPosition = hit.position;            
        }
        return finalPosition;
    }

    public Vector3 RandomizePoint(Vector3 targetPos, float radius)
    {
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += targetPos;
        NavMeshHit hit;
        Vector3 finalPosition = Vector3.zero;
        if (NavMesh.SamplePosition(randomDirection, out hit, radius, 1))
        {
            finalPosition = hit.position;            
        }
        return finalPosition;
    }

    /// <summary>
    /// hasPath latches once the agent reports a path, so arrival is reported once per path even if
    /// the agent clears its path first; returning true resets the latch.
    /// </summary>
    public bool AtEndOfPath(){
        hasPath |= agent.hasPath;
        if (hasPath && agent.remainingDistance <= agent.stoppingDistance + pathEndThreshold)
        {
            hasPath = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    public Vector3 FindPointOnNavMesh(Vector3 position)
    {
        NavMeshHit hit;
        Vector3 resultPos = position;

        // Searches at unlimited distance over all areas, and returns the input position unchanged
        // if sampling fails.
        if(NavMesh.SamplePosition(position, out hit, Mathf.Infinity, -1))
        { 
            resultPos = hit.position;
        }

        return resultPos;
    }

    public void RandomizePath(Vector3 destination)
    {
        NavMeshPath path = new NavMeshPath();
        agent.CalculatePath(destination, path);
        Debug.Log("Agent Length: " + agent.path.corners.Length);

        Debug.Log("Path Length: " + path.corners.Length);
        for(int i = 0; i < path.corners.Length; i++)
        {
            Vector3 corner = path.corners[i];
            Vector3 cornerRandomized = RandomizePoint(corner, randomizeRadius);
            
            corner.x = cornerRandomized.x;
            corner.y = cornerRandomized.y;
            corner.z = cornerRandomized.z;
        }
        
        agent.SetPath(path);
    }

    
}
