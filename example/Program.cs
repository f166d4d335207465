// The start, in Unity's place: the scene, the Turf prefab, the frames, the physics, the keyboard as the screen.
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const int groundLayer = 8;
    public static GameObject car, lava;
    private static string shown;

    static GameObject Add(string name, params Component[] components)
    {
        SceneManager.objects.Add(new GameObject(name, components));
        return SceneManager.objects[^1];
    }

    // The scene, with the objects that the scripts find by name
    public static void Load()
    {
        SceneManager.objects.Clear();
        // Turf sits on layer 8, so both the car's ground mask, 1 << 8 = 256, and the landing loop
        // below find it.
        Resources.prefabs["Turf"] = new GameObject("Turf", new EraseTurf()) { layer = groundLayer };
        car = Add("Android-Car", new Rigidbody2D(), new Player { groundCheck = new(), groundCheckRadius = 0.1f, whatIsGround = 1 << groundLayer });
        lava = Add("Lava");
        lava.tag = "Enemy";
        lava.transform.position = new Vector2(0, -2.5f);
        Add("NextBlockCheck");
        Add("Score", new Text());
        Add("FinalScore", new Text());
        Add("RunningPointsLeft", new Text());
        Add("PlayAgain", new Button());
        Add("Quit", new Button());
        Add("GameOverMenu");
        Add("InGameData");
        // Unity starts the car's script before the first frame
        car.SendMessage("Start");
    }

    // One frame at 60 a second: the scripts' Update, then the physics
    public static void Frame(bool tap = false)
    {
        Rigidbody2D rb = car.GetComponent<Rigidbody2D>();
        // Half a unit below the car's centre, where the car rests on turf.
        car.GetComponent<Player>().groundCheck.position = new Vector2(rb.position.x, rb.position.y - 0.5f);
        GameObject.Find("NextBlockCheck").transform.position = new Vector2(rb.position.x + 9, 0);
        Input.tap = tap;
        // The loop runs over a copy because scripts may add or remove objects during Update, and
        // changing a List inside foreach throws.
        foreach (GameObject obj in SceneManager.objects.ToArray())
        {
            obj.SendMessage("Update");
        }
        // The car, half a unit wide, moves by its velocity, falls under gravity and stands on turf
        rb.velocity.y -= 9.81f / 60;
        Vector2 from = rb.position;
        float x = from.x + rb.velocity.x / 60, y = from.y + rb.velocity.y / 60;
        foreach (GameObject turf in SceneManager.objects.FindAll(o => o.layer == groundLayer))
        {
            // This is where the car's centre rests, so a turf centred at y -0.5 gives 0.5.
            float top = turf.transform.position.y + 1;
            // 0.75 is half the turf's width plus half the car's. The car lands only when this step
            // crosses the top from above.
            if (Math.Abs(turf.transform.position.x - x) < 0.75f && y <= top && from.y >= top)
            {
                y = top;
                rb.velocity.y = 0;
            }
        }
        car.transform.position = new Vector2(x, y);
        // In the lava the car stops and its scripts are told
        if (y <= lava.transform.position.y + 1)
        {
            rb.velocity = new Vector2();
            car.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = lava });
        }
        // The screen's words, printed when they change
        string words = GameObject.Find("GameOverMenu") == null ? Words("Score")
            : Words("FinalScore") + ", " + Words("RunningPointsLeft");
        if (words != shown)
        {
            Console.WriteLine(shown = words);
        }
    }

    public static string Words(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    // The keyboard as the phone's screen
    public static void Main()
    {
        Load();
        while (!Application.quitting)
        {
            // With no key waiting this gives '\0', so a frame never blocks on input.
            char key = Console.KeyAvailable ? Console.ReadKey(true).KeyChar : '\0';
            if (GameObject.Find("GameOverMenu") != null && (key == 'p' || key == 'q'))
            {
                Click(key == 'p' ? "PlayAgain" : "Quit");
            }
            Frame(key == ' ');
            // Integer division gives 16 ms, a little over 60 frames a second.
            Thread.Sleep(1000 / 60);
        }
    }
}
