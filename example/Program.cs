// Gör Unitys del: bygger scenen (Player vid 0,0 och en Ground per argument x,y) och kör en frame
// ungefär var 20:e ms med de pilar som skrivits i terminalen sedan förra framen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

GameObject player = new GameObject("Player");
player.AddComponent<Animator>();
player.AddComponent<ManipulateGround>();

foreach(string arg in args){
    string[] xy = arg.Split(',');
    GameObject ground = new GameObject("Ground " + arg);
    ground.tag = "Ground";
    ground.transform.position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    ground.AddComponent<GroundMovement>();
}

Console.WriteLine("Arrow keys cast: the first aims, the second pushes. Escape quits.");
Stopwatch clock = Stopwatch.StartNew();
while(true){
    Thread.Sleep(20);
    List<KeyCode> keys = new List<KeyCode>();
    while(Console.KeyAvailable){
        ConsoleKey key = Console.ReadKey(true).Key;
        if(key == ConsoleKey.Escape)
            return;
        // KeyCode har bara pilarna, med samma namn som ConsoleKey
        if(Enum.TryParse(key.ToString(), out KeyCode code))
            keys.Add(code);
    }
    float deltaTime = (float)clock.Elapsed.TotalSeconds;
    clock.Restart();
    Engine.RunFrame(deltaTime, keys.ToArray());
}
