/*
 * Aims and fires the player's light ball. Each frame the launcher turns toward the mouse,
 * projected onto the launcher's own height. A click detaches the held ball and sends it along the
 * launcher's forward axis. Then init, run 2.5 seconds later, spends one ball from the count and,
 * unless the game has ended, parents a fresh motionless ball at LaunchPos.
 */
using UnityEngine;

public class Launch : MonoBehaviour
{
    public float Speed;
    public GameObject LightPrefab;//光球
    public Vector3 LaunchPos;//预设的发射位置
    public Database database;
    private GameObject LightBall;
    private Vector3 mousePos;
    private Vector3 screenPos;
    private const int Length = 500;
    private LightMove lightMove; 
    private TrailRenderer trail;

    // Start is called before the first frame update
    void Start()
    {
        LightBall = Instantiate(LightPrefab, gameObject.transform);
        LightBall.transform.localPosition = LaunchPos;
        // Computed once; Update measures every mouse direction from this fixed screen point.
        screenPos = Camera.main.WorldToScreenPoint(transform.position);//初始方向向右，与main相同（原点在左下）

        lightMove = LightBall.GetComponent<LightMove>();
        lightMove.Speed = Vector3.zero;
        trail = LightBall.GetComponent<TrailRenderer>();
        trail.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
       
        mousePos = Input.mousePosition;//鼠标在的二维屏幕坐标中的位置
        var direction = mousePos - screenPos;
        direction.z = 0;
        direction = Vector3.Normalize(direction);
        var end = screenPos + direction * Length;
        // If a point 500 pixels out along the aim lies off screen (x or y below 0.01, or beyond
        // 99% of the width or height), the launcher keeps its last heading and clicks are ignored
        // this frame.
        if (end.x < 0.01f || end.x > 0.99f * Screen.width || end.y < 0.01f || end.y > 0.99f * Screen.height)
        {
            return;
        }
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);//鼠标在的三维世界坐标中的位置
        // Setting y to the launcher's height keeps LookAt from tilting the launcher up or down.
        mousePos.y = transform.position.y;
        transform.LookAt(mousePos, transform.up);

        

        if (Input.GetMouseButtonDown(0) )
        {
            // A fired ball has no parent, so further clicks are ignored until init supplies a new
            // ball.
            if(lightMove==null || LightBall.transform.parent == null)//连续点击两次则继续往下执行会报错
            {
                return;
            }
            // The fired ball is set to be destroyed 1.5 seconds after launch.
            lightMove.AutoDestroy();
            LightBall.transform.parent = null;
            trail.enabled = true;
            lightMove.Speed = Speed * transform.forward;
            Invoke("init", 2.5f);
        }
    }

    void init()
    {

        // The count drops before the end check, so the last ball triggers win or fail here.
        database.SendMessage("decreaseNumber");
        if (database.isfailed|| database.isWin)
        {
            return;
        }

        Destroy(LightBall);
        LightBall = Instantiate(LightPrefab, gameObject.transform);
        lightMove = LightBall.GetComponent<LightMove>();
        lightMove.Speed = Vector3.zero;
        trail = LightBall.GetComponent<TrailRenderer>();
        trail.enabled = false;
        LightBall.transform.localPosition = LaunchPos;
         

    }
}
