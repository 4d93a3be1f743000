/*
 * Replaces an incoming light ball with up to DiffuseLightMax fainter balls. They scatter at random
 * angles within ±90° of the surface normal in the horizontal plane and keep the incoming speed.
 */
using UnityEngine;
using System;

public class Diffuse : MonoBehaviour
{
    public GameObject LightPrefab;
    public int DiffuseLightMax;

    Color Albedo;
    Vector3 Normal;
    // Start is called before the first frame update
    void Start()
    {
        Albedo = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Normal = transform.forward;
        Normal.y = 0;
        Normal = Vector3.Normalize(Normal);
    }

    public void reflect(GameObject other)
    {
        LightMove lightMove = other.GetComponent<LightMove>();
        var color = lightMove.LightColor;
        var direction = Vector3.Normalize(lightMove.Speed);
        var intense = lightMove.Speed.magnitude;
        lightMove.disappear();

        // The flip is stored in the field, so the normal keeps facing whichever side was last hit.
        if(Vector3.Dot(Normal,direction)>0)//如果是从背面撞过来
        {
            Normal = -Normal;//法线反转
        }

        for (int i = 0;i< DiffuseLightMax; i++)
        {
            var randomAngle = UnityEngine.Random.Range(-90.0f,90.0f);

            var newLightDirection = Quaternion.Euler(0, randomAngle, 0) * Normal;//根据法线重新打光
            // Brightness follows the cosine between the normal and the incoming direction, divided
            // by 1.2. For example, head-on white light gives about 0.83 per channel.
            var newLightColor = -Vector3.Dot(Normal, direction) * color * Albedo/1.2f;

            // The color does not depend on i, so a dim result stops the loop at its first pass and
            // no ball is spawned.
            if(newLightColor.grayscale < 0.05)
            {
                break;
            }
            var lightBall = Instantiate(LightPrefab);
            lightBall.transform.position = other.transform.position;
            lightBall.GetComponent<LightMove>().SetColor(newLightColor);
            lightBall.GetComponent<LightMove>().Speed = newLightDirection * intense;
            // Each scattered ball removes itself after 1.5 seconds.
            lightBall.GetComponent<LightMove>().AutoDestroy();
        }

    }
}
