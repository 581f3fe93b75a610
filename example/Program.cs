/*
 * Runs the scene from typed commands until input ends or the game quits. "restart" and "quit" go
 * to the GameManager, and "gizmos" prints what OnDrawGizmos methods drew. Any other line goes to
 * Play: a frame count, then held inputs, for example "30 W fire 400,300" runs 30 frames with W and
 * the mouse held and the mouse at pixel (400,300). Play then prints one status line.
 */
using System;
using System.Linq;
using UnityEngine;
using static UnityEngine.Object;

// The host's part: loads GameScene and plays typed commands.
GameScene.Load();
for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
{
    // Looked up again for each command because a restart reloads the scene and replaces the
    // GameManager.
    var game = FindObjectOfType<GameManager>();
    if (line == "restart") game.RunScene();
    else if (line == "quit") game.QuitGame();
    else if (line == "gizmos")
    {
        Engine.DrawGizmos();
        Gizmos.drawn.ForEach(Console.WriteLine);
    }
    else if (!Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), game)) Console.WriteLine($"not understood: {line}");
}

bool Play(string[] words, GameManager game)
{
    // The first word must be a whole number. "0" still prints the status line, and a negative
    // count runs no frames.
    if (words.Length == 0 || !int.TryParse(words[0], out int frames)) return false;
    // Held inputs are cleared on each command, so a key held in one command is released in the
    // next unless it is named again.
    Input.keysHeld.Clear();
    Input.mouseHeld = false;
    foreach (var word in words.Skip(1))
        if (word is "W" or "A" or "S" or "D") Input.keysHeld.Add(Enum.Parse<KeyCode>(word));
        else if (word == "fire") Input.mouseHeld = true;
        else if (word.Split(',') is [var x, var y] && float.TryParse(x, out float px) && float.TryParse(y, out float py)) Input.mousePosition = new(px, py, 0);
        else return false;
    for (int i = 0; i < frames; i++) Engine.RunFrame();
    // Between lives there may be no ship, hence the null-conditional and "none".
    var ship = FindObjectOfType<PlayerController>()?.transform;
    var start = game.startScreenUI;
    // Destroyed objects compare equal to null, so the planet shows "destroyed" once it is gone.
    Console.WriteLine($"time {Time.time:F2} lives {game.lives} planet {(game.homePlanet ? game.homePlanet.GetComponent<Health>().hitPoints : "destroyed")}"
        + $" ship {(ship ? $"{ship.position} facing {ship.forward}" : "none")} asteroids {FindObjectsOfType<AsteroidController>().Length}"
        + $" enemies {FindObjectsOfType<EnemyController>().Length} bullets {FindObjectsOfType<Bullet>().Length} explosions {FindObjectsOfType<SpriteController>().Length}"
        + $" start {(start.isActiveAndEnabled ? start.GetComponent<CanvasGroup>().alpha : "off")} end {(game.endScreenUI.isActiveAndEnabled ? "shown" : "hidden")} camera {Camera.main.transform.position}");
    return true;
}
