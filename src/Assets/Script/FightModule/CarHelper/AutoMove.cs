/*
 * Moves an object through a list of waypoints at a constant speed while turning its yaw smoothly
 * toward each one. StartMove resets the index and aims at the first point. Each Update then steps
 * the position along the stored direction and eases the current angle toward the target angle.
 * When the object comes within 1 unit of its target, MoveNextPoint picks the next point, and once
 * the list is used up movement stops.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class AutoMove : MonoBehaviour
{
    public float m_Speed = 1f;

    private Vector3[] m_Points;
    private int m_Index;

    private Vector3 m_Target;
    private Vector3 m_MoveDirection;
    private float m_TaragetAngle;
    private float m_CurAngle;

    private bool m_InMove;
        

    protected void Start()
    {
        m_TaragetAngle = this.transform.rotation.eulerAngles.y;
        m_CurAngle = m_TaragetAngle;
    }


    protected void Update()
    {
        if (m_InMove == false)
        {
            return;
        }


        DoMove();

        DoRotation();
    }


    public void StartMove(Vector3[] pPoints)
    {
        m_Index = 0;
        m_Points = pPoints;
        MoveNextPoint();
        m_InMove = true;
    }



    void DoMove()
    {
        transform.position += m_MoveDirection * Time.deltaTime;

        float dis = Vector3.Distance(transform.position, m_Target);

        // Uses a 1-unit tolerance instead of exact equality, because fixed steps per frame almost
        // never land exactly on the target.
        if (dis <= 1f)
        {
            MoveNextPoint();
        }
    }


    void MoveNextPoint()
    {
        if (m_Index >= m_Points.Length)
        {
            m_InMove = false;
            return;
        }

        m_Target = m_Points[m_Index];

        ++m_Index;

        m_MoveDirection = m_Target - transform.position;

        m_MoveDirection = m_MoveDirection.normalized;


        float dot = Vector3.Dot(transform.forward, m_MoveDirection);

        // Both vectors are unit length here, so the divisor is 1 and this yields the unsigned
        // angle between them, from 0 to 180 degrees.
        float ang = Mathf.Acos(dot / (transform.forward.sqrMagnitude * m_MoveDirection.sqrMagnitude)) * Mathf.Rad2Deg;

        // A negative cross product y means the target lies to the left, so the turn angle becomes
        // negative.
        if (Vector3.Cross(transform.forward, m_MoveDirection).y < 0)
        {
            ang = -ang;
        }

        m_TaragetAngle = transform.rotation.eulerAngles.y + ang;

        // Scaled only after the angle math, which needs the unit direction.
        m_MoveDirection *= m_Speed;
    }



    void DoRotation()
    {
        // Each frame closes a 2*deltaTime fraction of the remaining gap, so the turn slows as it
        // nears the target.
        m_CurAngle = Mathf.Lerp(m_CurAngle, m_TaragetAngle, 2f * Time.deltaTime);
                
        transform.rotation = Quaternion.Euler(new Vector3(0, m_CurAngle, 0));
    }
}
