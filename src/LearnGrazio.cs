/*
 * Draws a circle of gizmo line segments in the local XY plane of a transform. Circle uses the
 * Gizmos API, so it must be called from a gizmo-drawing callback such as OnDrawGizmos. It switches
 * Gizmos.matrix and color temporarily and restores both before returning.
 */
using UnityEngine;

public class LearnGrazio {
    public Transform m_Transform;
    public float m_Radius = 1f;
    /// <summary>
    /// Angle step in radians between segment endpoints; a smaller step draws a smoother circle with
    /// more segments.
    /// </summary>
    public float m_Theta =  0.1f;
    public Color m_Color = Color.green;

    public LearnGrazio(float m_Radius,  Color m_Color,Transform m_Transform) {
        this.m_Radius = m_Radius;
        this.m_Color = m_Color;
        this.m_Transform = m_Transform;
    }
    public void Circle() {
        if (m_Transform == null)
        {
            return;
        }
        if (m_Theta<0.0001f)
        {
            m_Theta = 0.0001f;
        }

        Matrix4x4 defaultMatrix = Gizmos.matrix;
        Gizmos.matrix = m_Transform.localToWorldMatrix;
        Color defaultColor = Gizmos.color;
        Gizmos.color = m_Color;

        Vector3 beginPos = Vector3.zero;
        Vector3 firstPos = Vector3.zero;
        // With a step of 0.1 the loop visits about 63 angles (0 to 6.2) and draws 62 segments, and
        // the closing line below joins the last point back to the first.
        for (float theta = 0; theta<2*Mathf.PI;theta+=m_Theta)
        {
            float x = m_Radius * Mathf.Cos(theta);
            float y = m_Radius * Mathf.Sin(theta);
            Vector3 endPos = new Vector3(x, y, 0);
            if (theta==0)
            {
                firstPos = endPos;
            }
            else
            {
                Gizmos.DrawLine(beginPos, endPos);
            }
            beginPos = endPos;
        }

        Gizmos.DrawLine(firstPos, beginPos);
        Gizmos.color = defaultColor;
        Gizmos.matrix = defaultMatrix;
    }
     
}
