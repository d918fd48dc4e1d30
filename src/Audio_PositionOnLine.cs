/*
 * Each frame moves source to the point on the segment from pointStart to pointEnd nearest the main
 * camera.
 */
using UnityEngine;

public class Audio_PositionOnLine : MonoBehaviour
{
    public Transform source;
    public Transform pointStart;
    public Transform pointEnd;
    
    private void Start()
    {
        
    }

    void Update()
    {
        source.position = GetClosestPointOnFiniteLine(Camera.main.transform.position, pointStart.position, pointEnd.position);
    }
    
    Vector3 GetClosestPointOnFiniteLine(Vector3 point, Vector3 line_start, Vector3 line_end)
    {
        Vector3 line_direction = line_end - line_start;
        float line_length = line_direction.magnitude;
        line_direction.Normalize();
        // The offset is projected onto the unit direction and clamped to [0, length]: on a line
        // from (0,0,0) to (10,0,0), (4,3,0) gives (4,0,0), and (-2,1,0) gives the start.
        float project_length = Mathf.Clamp(Vector3.Dot(point - line_start, line_direction), 0f, line_length);
        return line_start + line_direction * project_length;
    }
}
