/*
 * Builds a small scene in code and plays it from console lines. Main registers Build as scene 0,
 * loads it, and then reads one line at a time while Application.isPlaying holds and input lasts.
 * "exit" goes to database.Exit, and "restart" goes to database.Restart once the game has ended.
 * Any other line is a screen point: Shoot fires at it, and the HUD is printed. Build stores the
 * Database in a static field that Main, Hud and the tests read, so Build must run first.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static Database database;

    /// <summary>
    /// Places a 0.2-thick box collider at ground height, turned yaw degrees about the vertical axis
    /// with its width along local x. It adds a MeshRenderer so the surface has a material, then
    /// returns the new T component.
    /// </summary>
    public static T Surface<T>(float x, float z, float yaw, float width, int layer) where T : MonoBehaviour, new()
    {
        var surface = new GameObject { layer = layer };
        surface.transform.position = new Vector3(x, 0, z);
        surface.transform.rotation = Quaternion.Euler(0, yaw, 0);
        surface.AddComponent<BoxCollider>().size = new Vector3(width, 1, 0.2f);
        surface.AddComponent<MeshRenderer>();
        return surface.AddComponent<T>();
    }

    public static void Build()
    {
        var camera = new GameObject().AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        camera.orthographicSize = 10;

        // prefab: true keeps the template out of the scene list, so it gets no Start or Update,
        // while copies made by Instantiate do join the scene.
        var lightBall = new GameObject(prefab: true);
        lightBall.AddComponent<LightMove>().LightColor = Color.white;
        lightBall.AddComponent<MeshRenderer>();
        lightBall.AddComponent<TrailRenderer>();

        database = new GameObject().AddComponent<Database>();
        database.ballnumber = 5;
        database.targetScore = 300;
        database.scoreText = new GameObject().AddComponent<TextMeshProUGUI>();
        database.ballText = new GameObject().AddComponent<TextMeshProUGUI>();
        database.targetText = new GameObject().AddComponent<TextMeshProUGUI>();
        database.FailUI = new GameObject();
        database.FailUI.SetActive(false);
        database.WinUI = new GameObject();
        database.WinUI.SetActive(false);

        var launch = new GameObject().AddComponent<Launch>();
        launch.transform.position = new Vector3(0, 0, -7);
        launch.Speed = 0.3f;
        launch.LaunchPos = new Vector3(0, 0, 1);
        launch.database = database;
        launch.LightPrefab = lightBall;

        Surface<Reflection>(8, -7, -45, 4, 9);
        var diffuse = Surface<Diffuse>(-8, -7, 90, 4, 9);
        diffuse.DiffuseLightMax = 3;
        diffuse.LightPrefab = lightBall;
        var absorb = Surface<Absorb>(0, 8, 0, 20, 9);
        absorb.database = database;
        absorb.color = new Color(0.2f, 0.2f, 1);
        Surface<Refract>(-5, 0, 0, 4, 10).refract_index = 1.5f;
    }

    public static void Shoot(float x, float y)
    {
        // Through the camera from Build, screen (1230, 432) lands on world x 5, z -2, which is 5
        // right and 5 ahead of the launcher at z -7.
        Input.mousePosition = new Vector3(x, y, 0);
        Input.Click();
        // i <= 150 runs 151 frames, a little over 2.5 seconds at the stub's 60 frames per second,
        // before the HUD is read.
        for (int i = 0; i <= 150; i++)
        {
            PlayerLoop.Frame();
        }
    }

    public static string Hud() => database.scoreText.text + " " + database.ballText.text + " " + database.targetText.text;

    public static void Main()
    {
        SceneManager.scenes = new Action[] { Build };
        SceneManager.LoadScene(0);
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            // This is read before the line is handled, so "restart" counts only if the game had
            // already ended. Otherwise it matches neither branch and is dropped.
            bool ended = database.WinUI.activeSelf || database.FailUI.activeSelf;
            if (line == "exit")
            {
                database.Exit();
            }
            else if (line == "restart" && ended)
            {
                database.Restart();
            }
            else if (line != "restart")
            {
                var point = line.Split(' ');
                // Expects the screen x and y separated by one space.
                Shoot(float.Parse(point[0]), float.Parse(point[1]));
                // Win is checked before Fail.
                Console.WriteLine(Hud() + (database.WinUI.activeSelf ? "\nWin" : database.FailUI.activeSelf ? "\nFail" : ""));
            }
        }
    }
}
