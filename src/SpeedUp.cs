/*
 * Runs a chase effect across the speed materials. Every 0.15 seconds one material gets the
 * highlight colour and the rest turn grey. The lit index moves from the last element down to the
 * first and then wraps.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour
{
    public Material[] speed;
    private int index = 0;
    private float changeTime = 0.15f;

    void Start()
    {
    }

    void OnEnable()
    {
        index = speed.Length - 1;
    }

    // Update is called once per frame
    void Update()
    {
        changeTime -= Time.deltaTime;

        if (changeTime <= 0)
        {
            for (var i = 0; i < speed.Length; i++)
            {
                if (index == i)
                {
                    speed[i].color = new Color(0.76f, 0.06f, 0.65f, 1);
                }
                else
                {
                    speed[i].color = new Color(0.6f, 0.6f, 0.6f, 1);
                }
            }

            changeTime = 0.15f;
            // Example with three materials: the lit index goes 2, 1, 0, then back to 2.
            index--;

            if (index < 0)
            {
                index = speed.Length - 1;
            }
        }
    }

    void Display(int index)
    {
    }
}
