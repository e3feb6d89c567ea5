/*
 * Adds a LineRenderer to this object at Start and draws one straight two-point line. The line runs
 * from the object's position out along z to 200, using the public color and width fields.
 */
using UnityEngine;

public class TargetLine : MonoBehaviour
{
    public Color lineColor = Color.blue;
    public float lineSize = 0.2F;
    
    private LineRenderer line;

    private
    void Start () {

        Material lineMaterial = new Material(Shader.Find("Diffuse"));

        // The position is read once at Start, so the line stays where it was drawn even if the
        // object moves later.
        Vector3 start = gameObject.transform.position;
        //set color of line
        lineMaterial.color = lineColor;

        line = gameObject.AddComponent<LineRenderer>();
        line.SetColors(lineColor, lineColor);
        line.SetVertexCount(2);
        //set line width
        line.SetWidth(lineSize,lineSize);
        line.material = lineMaterial;
        //draw line beetween game objects
        line.SetPosition(0, start);
        //rayward
        line.SetPosition(1, new Vector3(start.x, start.y, 200f));
    }
}
