/*
 * Moves a light ball by Speed in world space each frame and casts a ray over that step. A hit on
 * layer 9 pulls the ball back just before the hit point and sends reflect to the hit object. A hit
 * on layer 10 sends refract.
 */
using UnityEngine;

public class LightMove : MonoBehaviour
{
    public Vector3 Speed;
    public Color LightColor;
    void Start()
    {
       GetComponent<MeshRenderer>().material.SetColor("_TintColor", LightColor);
       GetComponent<TrailRenderer>().material.SetColor("_TintColor", LightColor);
    }
   public void AutoDestroy()
    {
        // Destruction is delayed 1.5 seconds, so the ball keeps moving and colliding until then.
        Destroy(gameObject, 1.5f);
    }
  public void SetColor(Color c)
    {
        LightColor = c;
        GetComponent<MeshRenderer>().material.SetColor("_TintColor", LightColor);
        GetComponent<TrailRenderer>().material.SetColor("_TintColor", LightColor);
    }
   
    public void disappear()
    {
        Speed = Vector3.zero;
        // Only the mesh tint is cleared; the trail keeps its color and the object stays alive.
        GetComponent<MeshRenderer>().material.SetColor("_TintColor",new Color(0,0,0,0));
    }
    void Update()
    {
        var now = transform.position;
        // Speed is a per-frame displacement and is not scaled by frame time.
        transform.Translate(Speed, Space.World);//世界坐标系中移动
        var direction = Vector3.Normalize(transform.position - now);//计算方向
        var Distance =(transform.position - now).magnitude;
        bool isCollided = Physics.Raycast(new Ray(now, direction), out RaycastHit Hit, Distance);// 射线
        if (isCollided && Hit.collider.gameObject.layer == 9)//撞墙
        {
            // Stepping back 0.01 units keeps the ball outside the collider, so the next ray starts
            // in front of it.
            transform.position = Hit.point - 0.01f * direction;
            Hit.collider.SendMessage("reflect", gameObject);//接收反弹
        }

        if (isCollided && Hit.collider.gameObject.layer == 10)//折射面
        {
            
            Hit.collider.SendMessage("refract", gameObject);
      
        }


    }
}
