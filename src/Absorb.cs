/*
 * Handles a light ball striking an absorbing surface. It stops and hides the ball, adds the ball's
 * red channel to the score, and moves the surface tint toward white as the score nears the target.
 */
using UnityEngine;

public class Absorb : MonoBehaviour
{
    public Database database;
    public Color color;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
    }

    public void reflect(GameObject other)
    {
        
        LightMove lightMove = other.GetComponent<LightMove>();
        lightMove.disappear();
        // The ball's red channel is scaled to whole points, so r = 0.5 adds 50.
        database.SendMessage("addscore", (int)(lightMove.LightColor.r * 100));
        
        //颜色变化
        color = Color.Lerp(color, Color.white, (float)database.totalscore / database.targetScore);

        GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
        
    }
}
