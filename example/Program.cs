using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts one level and clicks each screen point given as "x,y" in turn, printing where the ball stops.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset("Level1");
        Level level = Level.Build();
        level.Step();
        foreach (string arg in args)
        {
            string[] xy = arg.Split(',');
            level.RollTo(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
            Console.WriteLine("click " + arg + ": ball at " + level.ball.transform.position);
        }
        Console.WriteLine("Goal: " + (level.levelUI.GetBool("Goal") ? "yes" : "no"));
    }
}
