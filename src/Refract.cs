using UnityEngine;

public class Refract : MonoBehaviour
{

    public float refract_index;
    private Vector3 normal;
    // Start is called before the first frame update
    void Start()
    {
        normal = transform.forward;
        normal.y = 0;
        normal = Vector3.Normalize(normal);//法线
    }

    public void refract(GameObject other)//此处other为光球
    {
        LightMove lightMove = other.GetComponent<LightMove>();
        var speed = lightMove.Speed;
        speed.y = 0;//保证平行于xz平面
        Vector3 normalized = Vector3.Normalize(speed);//光子方向
        var intensity = lightMove.Speed.magnitude;
        
        var cosTheta1 = Vector3.Dot(normal,normalized);


        if(cosTheta1 > 0)//如果是从背面撞过来
        {
            normal = -normal;//法线反转
        }

        // The incidence cosine is squared here, so the normal flip above does not change it.
        var sinTheta1 = Mathf.Sqrt(Mathf.Max(0, 1-cosTheta1*cosTheta1));//入射角
        var sinTheta2 = sinTheta1/refract_index;//折射角
        var theta1 = Mathf.Asin(sinTheta1);
        var theta2 = Mathf.Asin(sinTheta2);//折射角与入射角的关系
        // The sign of cross y picks the turn direction. The angle theta1 minus theta2 is converted to degrees.
        var refracted = Quaternion.Euler(0, Mathf.Sign(Vector3.Cross(normal, normalized).y) * (theta1 - theta2) * 180 / Mathf.PI, 0) * normalized;
        
        //折射公式
        lightMove.Speed = refracted * intensity;
        
    }

 
}
