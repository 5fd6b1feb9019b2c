/*
 * Counts frames in Update and, once more than one real second has passed, stores frames divided by
 * elapsed time; OnGUI refreshes the label text at most every 0.2 seconds.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class ShowFPS : MonoBehaviour
    {
        private const float INTERVAL = 1.0f;
        int Frames = 0;
        float oldTime, f_Fps, last_show;
        string fps_str;

        void Start()
        {
            oldTime = Time.realtimeSinceStartup;
        }

        void OnGUI()
        {
            if (Time.realtimeSinceStartup > last_show)
            {
                fps_str = "FPS: " + f_Fps;
                last_show = Time.realtimeSinceStartup + 0.2f;
            }
            GUI.Label(new Rect(0, 100, 200, 200), fps_str);
        }

        void Update()
        {
            ++Frames;

            float dltTime = Time.realtimeSinceStartup - oldTime;

            if (dltTime > INTERVAL)
            {
                // For example, 75 frames over 1.25 seconds give 60.
                f_Fps = Frames / dltTime;
                oldTime = Time.realtimeSinceStartup;
                Frames = 0;
            }
        }
    }
}
