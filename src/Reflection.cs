/*
 * Mirrors a light ball's horizontal velocity about the surface's horizontal normal while keeping
 * the ball's original speed.
 */
using UnityEngine;

public class Reflection : MonoBehaviour
{
    public Vector3 normal;
    // Start is called before the first frame update
    void Start()
    {
        normal = transform.forward;
        normal.y = 0;
        normal = Vector3.Normalize(normal);
    }

    public void reflect(GameObject other)//此处other为光球
    {
        var speed = other.GetComponent<LightMove>().Speed;
        float intensity = speed.magnitude;
        speed.y = 0;//保证平行于xz平面
        Vector3 normalized = Vector3.Normalize(speed);


        if (Vector3.Dot(normalized, normal) > 0)//如果是从背面撞过来
        {
            normal = -normal;//法线反转
        }


        // Mirror formula d − 2(d·n)n. For example, d = (1,0,0) against n = (−1,0,0) gives
        // (−1,0,0).
        Vector3 reflected = (normalized - 2 * Vector3.Dot(normalized, normal) * normal) * intensity;
        other.GetComponent<LightMove>().Speed = reflected;
    }
}
