using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The host's part: loads GameScene and plays frames from typed input, one command a line.
GameScene.Load();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    var game = Object.FindObjectOfType<GameManager>();
    if (line == "restart") game.RunScene();
    else if (line == "quit") game.QuitGame();
    else if (line == "gizmos")
    {
        Engine.DrawGizmos();
        Gizmos.drawn.ForEach(Console.WriteLine);
    }
    else if (!Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries))) Console.WriteLine($"not understood: {line}");
}

// "N [W] [A] [S] [D] [fire] [x,y]": N frames holding what is named, then one status line.
bool Play(string[] words)
{
    if (words.Length == 0 || !int.TryParse(words[0], out int frames)) return false;
    Input.keysHeld.Clear();
    Input.mouseHeld = false;
    foreach (var word in words.Skip(1))
    {
        if (word.Length == 1 && "WASD".Contains(word.ToUpper())) Input.keysHeld.Add(Enum.Parse<KeyCode>(word.ToUpper()));
        else if (word == "fire") Input.mouseHeld = true;
        else if (word.Split(',') is [var x, var y] && float.TryParse(x, out float px) && float.TryParse(y, out float py)) Input.mousePosition = new Vector3(px, py, 0);
        else return false;
    }
    for (int i = 0; i < frames; i++) Engine.RunFrame();

    var game = Object.FindObjectOfType<GameManager>();
    var planet = Object.FindObjectOfType<Planet>();
    var ship = Object.FindObjectOfType<PlayerController>();
    var start = game.startScreenUI;
    Console.WriteLine($"t={Time.time:F2}s lives={game.lives} planet={(planet ? planet.GetComponent<Health>().hitPoints + "hp" : "destroyed")}"
        + $" ship={(ship ? $"{ship.transform.position} facing {ship.transform.forward}" : "none")}"
        + $" asteroids={Count<AsteroidController>()} enemies={Count<EnemyController>()} bullets={Count<Bullet>()} explosions={Count<SpriteController>()}"
        + $" start={(start.isActiveAndEnabled ? $"shown alpha {start.GetComponent<CanvasGroup>().alpha:F2}" : "hidden")}"
        + $" end={(game.endScreenUI.isActiveAndEnabled ? "shown" : "hidden")} camera={Camera.main.transform.position}");
    return true;
}

int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;
